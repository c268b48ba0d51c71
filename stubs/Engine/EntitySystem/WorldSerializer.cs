// Stand-in for the engine's world serialization: a saved world is a TextBlock file with the map
// file name, the world's custom serialization values and every entity (class, name, parent, timer,
// logic class, its own state and the [FieldSerialize] fields of the entity and its logic object).
// Loading it loads the map, makes the entities again, restores their fields and post-creates them
// with loaded = true.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Engine.EntitySystem.LogicSystem;
using Engine.MapSystem;
using Engine.Utils;

namespace Engine.EntitySystem
{
	static class WorldSerializer
	{
		const BindingFlags InstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static TextBlock Save()
		{
			TextBlock root = new TextBlock();
			root.SetAttribute( "map", Map.Instance.SourceMapVirtualFileName ?? "" );

			TextBlock valuesBlock = root.AddChild( "customSerializationValues" );
			if( World.Instance != null )
			{
				foreach( KeyValuePair<string, string> pair in World.Instance.CustomSerializationValues )
				{
					TextBlock valueBlock = valuesBlock.AddChild( "value" );
					valueBlock.SetAttribute( "name", pair.Key );
					valueBlock.SetAttribute( "value", pair.Value );
				}
			}

			List<Entity> entities = Entities.Instance.GetSnapshot();
			Dictionary<Entity, int> ids = new Dictionary<Entity, int>();
			foreach( Entity entity in entities )
				ids[ entity ] = ids.Count;

			foreach( Entity entity in entities )
			{
				TextBlock block = root.AddChild( "entity", ids[ entity ].ToString( CultureInfo.InvariantCulture ) );
				block.SetAttribute( "class", entity.GetType().Name );
				if( entity.Type != null && entity.Type.Name != entity.GetType().Name )
					block.SetAttribute( "type", entity.Type.Name );
				block.SetAttribute( "name", entity.Name );
				if( entity == Map.Instance )
					block.SetAttribute( "isMap", "True" );
				if( entity.Parent != null && ids.ContainsKey( entity.Parent ) )
					block.SetAttribute( "parent", ids[ entity.Parent ].ToString( CultureInfo.InvariantCulture ) );
				block.SetAttribute( "postCreated", entity.IsPostCreated.ToString() );
				block.SetAttribute( "timer", entity.IsTimerEnabled.ToString() );
				if( entity.LogicClass != null )
					block.SetAttribute( "logicClass", entity.LogicClass.Name );

				entity.SaveState( block.AddChild( "state" ) );
				SaveFields( entity, block.AddChild( "fields" ), ids );
				if( entity.LogicObject != null )
					SaveFields( entity.LogicObject, block.AddChild( "logicFields" ), ids );
			}
			return root;
		}

		public static bool Load( EntitySystemWorld world, TextBlock root )
		{
			string mapFile = root.GetAttribute( "map" );
			Map map = world.CreateMap( mapFile, SerializationModes.World );
			if( map == null )
				return false;

			TextBlock valuesBlock = root.FindChild( "customSerializationValues" );
			if( valuesBlock != null && World.Instance != null )
			{
				foreach( TextBlock valueBlock in valuesBlock.Children )
					World.Instance.SetCustomSerializationValue( valueBlock.GetAttribute( "name" ), valueBlock.GetAttribute( "value" ) );
			}

			//make the entities
			Dictionary<int, Entity> entities = new Dictionary<int, Entity>();
			List<KeyValuePair<Entity, TextBlock>> loaded = new List<KeyValuePair<Entity, TextBlock>>();
			foreach( TextBlock block in root.Children )
			{
				if( block.Name != "entity" )
					continue;
				int id = int.Parse( block.Data, CultureInfo.InvariantCulture );

				Entity entity;
				if( block.GetAttribute( "isMap" ) == "True" )
					entity = map;
				else
				{
					EntityType type = Entities.Instance.GetTypeByName( block.GetAttribute( "class" ) );
					//a type of data (declared under Types\, or a plain map object) keeps its own name
					if( type != null && block.IsAttributeExist( "type" ) )
						type = Entities.Instance.GetTypeByClass( type.ClassType, block.GetAttribute( "type" ) );
					if( type == null )
					{
						Log.Error( "EntitySystemWorld: WorldLoad: entity class \"{0}\" is not defined.", block.GetAttribute( "class" ) );
						continue;
					}
					Entity parent = null;
					int parentId;
					if( int.TryParse( block.GetAttribute( "parent", "" ), NumberStyles.Integer, CultureInfo.InvariantCulture, out parentId ) )
						entities.TryGetValue( parentId, out parent );
					entity = Entities.Instance.Create( type, parent );
					if( entity == null )
						continue;
					entity.Name = block.GetAttribute( "name" );

					string logicClassName = block.GetAttribute( "logicClass" );
					if( logicClassName != "" && LogicSystemManager.Instance != null )
						entity.LogicClass = LogicSystemManager.Instance.MapClassManager.GetByName( logicClassName );
				}
				entities[ id ] = entity;
				loaded.Add( new KeyValuePair<Entity, TextBlock>( entity, block ) );
			}

			//restore their state and fields, now that every entity they may refer to exists
			foreach( KeyValuePair<Entity, TextBlock> pair in loaded )
			{
				Entity entity = pair.Key;
				TextBlock block = pair.Value;
				TextBlock stateBlock = block.FindChild( "state" );
				if( stateBlock != null )
					entity.LoadState( stateBlock );
				TextBlock fieldsBlock = block.FindChild( "fields" );
				if( fieldsBlock != null )
					LoadFields( entity, fieldsBlock, entities );
			}

			//post-create them with loaded = true
			foreach( KeyValuePair<Entity, TextBlock> pair in loaded )
			{
				Entity entity = pair.Key;
				TextBlock block = pair.Value;
				if( entity.IsDestroyed || block.GetAttribute( "postCreated" ) != "True" )
					continue;
				TextBlock logicFieldsBlock = block.FindChild( "logicFields" );
				entity.PostCreate( true, delegate( LogicEntityObject logicObject )
				{
					if( logicFieldsBlock != null )
						LoadFields( logicObject, logicFieldsBlock, entities );
				} );
			}

			foreach( KeyValuePair<Entity, TextBlock> pair in loaded )
			{
				Entity entity = pair.Key;
				TextBlock block = pair.Value;
				if( entity.IsDestroyed )
					continue;
				entity.IsTimerEnabled = block.GetAttribute( "timer" ) == "True";
				TextBlock stateBlock = block.FindChild( "state" );
				if( stateBlock != null )
					entity.LoadStateAfterPostCreate( stateBlock );
			}
			return true;
		}

		// Fields

		static bool IsSerialized( MemberInfo member )
		{
			foreach( object attribute in member.GetCustomAttributes( false ) )
			{
				if( attribute.GetType().Name == "FieldSerializeAttribute" )
					return true;
			}
			return false;
		}

		/// <summary>The [FieldSerialize] fields and properties of the object's class and its bases.</summary>
		static List<MemberInfo> GetSerializedMembers( Type type, bool allPublicFields )
		{
			List<MemberInfo> members = new List<MemberInfo>();
			for( Type t = type; t != null && t != typeof( object ); t = t.BaseType )
			{
				foreach( FieldInfo field in t.GetFields( InstanceMembers ) )
				{
					if( IsSerialized( field ) || ( allPublicFields && field.IsPublic && !field.IsInitOnly ) )
						members.Add( field );
				}
				foreach( PropertyInfo property in t.GetProperties( InstanceMembers ) )
				{
					if( IsSerialized( property ) && property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0 )
						members.Add( property );
				}
			}
			return members;
		}

		static Type GetMemberType( MemberInfo member )
		{
			FieldInfo field = member as FieldInfo;
			return field != null ? field.FieldType : ( (PropertyInfo)member ).PropertyType;
		}

		static object GetMemberValue( MemberInfo member, object owner )
		{
			FieldInfo field = member as FieldInfo;
			return field != null ? field.GetValue( owner ) : ( (PropertyInfo)member ).GetValue( owner, null );
		}

		static void SetMemberValue( MemberInfo member, object owner, object value )
		{
			FieldInfo field = member as FieldInfo;
			if( field != null )
				field.SetValue( owner, value );
			else
				( (PropertyInfo)member ).SetValue( owner, value, null );
		}

		static string GetMemberKey( MemberInfo member )
		{
			return member.DeclaringType.Name + "." + member.Name;
		}

		static void SaveFields( object owner, TextBlock block, Dictionary<Entity, int> ids )
		{
			foreach( MemberInfo member in GetSerializedMembers( owner.GetType(), false ) )
			{
				try
				{
					SaveValue( GetMemberValue( member, owner ), GetMemberType( member ), block.AddChild( "field", GetMemberKey( member ) ), ids );
				}
				catch( Exception e )
				{
					Log.Warning( "EntitySystemWorld: WorldSave: field \"{0}\" of \"{1}\" is not saved: {2}", member.Name, owner.GetType().Name, e.Message );
				}
			}
		}

		static void LoadFields( object owner, TextBlock block, Dictionary<int, Entity> entities )
		{
			Dictionary<string, MemberInfo> members = new Dictionary<string, MemberInfo>();
			foreach( MemberInfo member in GetSerializedMembers( owner.GetType(), false ) )
				members[ GetMemberKey( member ) ] = member;

			foreach( TextBlock fieldBlock in block.Children )
			{
				MemberInfo member;
				if( !members.TryGetValue( fieldBlock.Data, out member ) )
					continue;
				try
				{
					object value;
					if( LoadValue( GetMemberType( member ), fieldBlock, entities, out value ) )
						SetMemberValue( member, owner, value );
				}
				catch( Exception e )
				{
					Log.Warning( "EntitySystemWorld: WorldLoad: field \"{0}\" of \"{1}\" is not loaded: {2}", member.Name, owner.GetType().Name, e.Message );
				}
			}
		}

		// Values: text for simple types, entity references by id, lists and arrays by items, other
		// classes and structs by their fields.

		static bool IsText( Type type )
		{
			return type == typeof( string ) || type.IsPrimitive || type.IsEnum || type == typeof( decimal ) || GetParseMethod( type ) != null;
		}

		static MethodInfo GetParseMethod( Type type )
		{
			if( type.IsPrimitive || type == typeof( string ) )
				return null;
			return type.GetMethod( "Parse", BindingFlags.Public | BindingFlags.Static, null, new Type[] { typeof( string ) }, null );
		}

		static string ToText( object value )
		{
			if( value is float )
				return ( (float)value ).ToString( "R", CultureInfo.InvariantCulture );
			if( value is double )
				return ( (double)value ).ToString( "R", CultureInfo.InvariantCulture );
			IFormattable formattable = value as IFormattable;
			if( formattable != null && !( value is Enum ) )
				return formattable.ToString( null, CultureInfo.InvariantCulture );
			return value.ToString();
		}

		static object FromText( Type type, string text )
		{
			if( type == typeof( string ) )
				return text;
			if( type.IsEnum )
				return Enum.Parse( type, text );
			MethodInfo parse = GetParseMethod( type );
			if( parse != null )
				return parse.Invoke( null, new object[] { text } );
			return Convert.ChangeType( text, type, CultureInfo.InvariantCulture );
		}

		static Type GetItemType( Type type )
		{
			if( type.IsArray )
				return type.GetElementType();
			if( type.IsGenericType && type.GetGenericTypeDefinition() == typeof( List<> ) )
				return type.GetGenericArguments()[ 0 ];
			return null;
		}

		static void SaveValue( object value, Type type, TextBlock block, Dictionary<Entity, int> ids )
		{
			if( value == null )
			{
				block.SetAttribute( "null", "True" );
				return;
			}
			if( typeof( Entity ).IsAssignableFrom( type ) )
			{
				int id;
				if( ids.TryGetValue( (Entity)value, out id ) )
					block.SetAttribute( "entity", id.ToString( CultureInfo.InvariantCulture ) );
				else
					block.SetAttribute( "null", "True" );
				return;
			}
			if( IsText( type ) )
			{
				block.SetAttribute( "value", ToText( value ) );
				return;
			}
			Type itemType = GetItemType( type );
			if( itemType != null )
			{
				foreach( object item in (IEnumerable)value )
					SaveValue( item, itemType, block.AddChild( "item" ), ids );
				return;
			}
			if( type.IsInterface || type.IsAbstract || typeof( Delegate ).IsAssignableFrom( type ) )
				throw new NotSupportedException( "values of type " + type.Name + " are not saved" );

			Type valueType = value.GetType();
			block.SetAttribute( "class", valueType.FullName );
			bool allPublicFields = GetSerializedMembers( valueType, false ).Count == 0;
			foreach( MemberInfo member in GetSerializedMembers( valueType, allPublicFields ) )
				SaveValue( GetMemberValue( member, value ), GetMemberType( member ), block.AddChild( "field", GetMemberKey( member ) ), ids );
		}

		static bool LoadValue( Type type, TextBlock block, Dictionary<int, Entity> entities, out object value )
		{
			value = null;
			if( block.GetAttribute( "null" ) == "True" )
				return !type.IsValueType;
			if( typeof( Entity ).IsAssignableFrom( type ) )
			{
				Entity entity;
				int id = int.Parse( block.GetAttribute( "entity" ), CultureInfo.InvariantCulture );
				if( entities.TryGetValue( id, out entity ) && type.IsInstanceOfType( entity ) )
					value = entity;
				return true;
			}
			if( IsText( type ) )
			{
				if( !block.IsAttributeExist( "value" ) )
					return false;
				value = FromText( type, block.GetAttribute( "value" ) );
				return true;
			}
			Type itemType = GetItemType( type );
			if( itemType != null )
			{
				IList list = (IList)Activator.CreateInstance( typeof( List<> ).MakeGenericType( itemType ) );
				foreach( TextBlock itemBlock in block.Children )
				{
					object item;
					if( LoadValue( itemType, itemBlock, entities, out item ) )
						list.Add( item );
				}
				if( type.IsArray )
				{
					Array array = Array.CreateInstance( itemType, list.Count );
					list.CopyTo( array, 0 );
					value = array;
				}
				else
					value = list;
				return true;
			}

			Type valueType = type;
			string className = block.GetAttribute( "class" );
			if( className != "" && className != type.FullName )
			{
				foreach( Type loadedType in Entities.GetLoadedTypes() )
				{
					if( loadedType.FullName == className && type.IsAssignableFrom( loadedType ) )
					{
						valueType = loadedType;
						break;
					}
				}
			}
			value = Activator.CreateInstance( valueType, true );
			Dictionary<string, MemberInfo> members = new Dictionary<string, MemberInfo>();
			bool allPublicFields = GetSerializedMembers( valueType, false ).Count == 0;
			foreach( MemberInfo member in GetSerializedMembers( valueType, allPublicFields ) )
				members[ GetMemberKey( member ) ] = member;
			foreach( TextBlock fieldBlock in block.Children )
			{
				MemberInfo member;
				object fieldValue;
				if( members.TryGetValue( fieldBlock.Data, out member ) && LoadValue( GetMemberType( member ), fieldBlock, entities, out fieldValue ) )
					SetMemberValue( member, value, fieldValue );
			}
			return true;
		}
	}
}
