/*
 * Abstract base for the collision shapes attached to a Body. The constructor appends the new shape
 * to the body's shape array, records its slot, resets the body mass and recreates the body in the
 * world. Most transform and material setters also recreate the body, and changes to density or
 * volume reset the body mass. Setting a material name copies that material's default values
 * through the clamping setters. IsContactableWithShape decides collisions from contact groups,
 * per-pair flags and any joint between the two bodies. Loading and saving use TextBlock attributes
 * and write only non-default values, and subclasses supply bounds, volume, debug drawing and point
 * queries.
 */
using System;
using System.Collections.Generic;
using Engine.MathEx;
using Engine.EntitySystem;
using Engine.FileSystem;
using Engine.Utils;
using System.ComponentModel;
using System.Drawing.Design;

namespace Engine.PhysicsSystem
{
	/// <summary>
	/// The base class for all shapes of the physics engine.
	/// </summary>
	public abstract class Shape
	{
		Type shapeType;

		internal Quat rotation = Quat.Identity;
		internal Vec3 localPosition;
		Body body;
		/// <summary>
		/// The slot in body.shapes that was assigned when the shape was constructed.
		/// </summary>
		internal int bodyIndex;
		int contactGroup;
		/// <summary>
		/// Flags this shape keeps for other shapes. OnDispose removes this shape from each
		/// partner's dictionary, so entries are expected on both sides.
		/// </summary>
		internal Dictionary<Shape, ShapePairFlags> pairFlags;

		//parameters
		string materialName = "Default";
		float hardness = 0.5f;
		float staticFriction = 0.5f;
		float dynamicFriction = 0.5f;
		float bounciness = 0.5f;
		float density = 0.5f;
		float specialLiquidDensity = 0.0f;

		//cache
		float cachedVolume = -1;
		/// <summary>
		/// Kept up to date by the Position and Rotation setters.
		/// </summary>
		bool identityTransform = true;
		string name = "";

		/// <summary>
		/// The private parameterless constructor means a shape can only be created with a type and
		/// a body.
		/// </summary>
		Shape() { }
		protected Shape( Type shapeType, Body body )
		{
			this.shapeType = shapeType;
			this.body = body;

			// The slot equals the array length before the append. A body that already has 2 shapes
			// gives the new one index 2.
			bodyIndex = body.shapes.Length;
			Body.shapesAllocator.AddElement( ref body.shapes, this );
			// The mass reset and world recreation happen after the append, so both include the new
			// shape.
			body.ResetMass();
			body._ReCreateInWorldInternal();
		}

		/// <summary>
		/// Type of the shape.
		/// </summary>
		public enum Type
		{
			Box,
			Sphere,
			Capsule,
			Cylinder,
			Mesh,
			HeightField,
			PhysXWheel,
			_Custom1,
			_Custom2,
			_Custom3,
			_Custom4,
			_Custom5,
			_Custom6,
			_Custom7,
			_Custom8,
		}

		internal virtual void OnDispose()
		{
			//remove from body pair flags
			if( pairFlags != null )
			{
				// Removes this shape's key from every partner dictionary. Nulling the field
				// afterwards makes a second call do nothing.
				foreach( var p in pairFlags )
					p.Key.pairFlags.Remove( this );
				pairFlags = null;
			}
		}

		///<summary>
		///Type of the shape.
		///</summary>
		[Category( "_General" )]
		public Type ShapeType
		{
			get { return shapeType; }
		}

		/// <summary>
		/// Body that the shape is attached to.
		/// </summary>
		[Browsable( false )]
		public Body Body
		{
			get { return body; }
		}

		/// <summary>
		/// The index of the shape in body.
		/// </summary>
		[Browsable( false )]
		public int BodyIndex
		{
			get { return bodyIndex; }
		}

		///<summary>
		///Name of the shape.
		///</summary>
		[Category( "_General" )]
		public string Name
		{
			get { return name; }
			set
			{
				// A null name is stored as an empty string, so Name never returns null.
				if( value == null )
					value = "";
				name = value;
			}
		}

		//transform

		/// <summary>
		/// The local position of the shape, relative to its body.
		/// </summary>
		[Category( "Transform" )]
		[DefaultValue( typeof( Vec3 ), "0 0 0" )]
		public Vec3 Position
		{
			get { return localPosition; }
			set
			{
				localPosition = value;
				// Counts as identity only when the position is zero and the rotation is identity
				// together.
				identityTransform = ( localPosition == Vec3.Zero && rotation == Quat.Identity );
				Body._ReCreateInWorldInternal();
			}
		}

		/// <summary>
		/// The local rotation of the shape, relative to its body.
		/// </summary>
		[Category( "Transform" )]
		[DefaultValue( typeof( Quat ), "0 0 0" )]
		public Quat Rotation
		{
			get { return rotation; }
			set
			{
				rotation = value;
				identityTransform = ( localPosition == Vec3.Zero && rotation == Quat.Identity );
				Body._ReCreateInWorldInternal();
			}
		}

		/// <summary>
		/// Identity transform mans the zero position and zero rotation.
		/// </summary>
		[Browsable( false )]
		public bool IsIdentityTransform
		{
			get { return identityTransform; }
		}

		/// <summary>
		/// Get the shape transform.
		/// </summary>
		public Mat4 GetTransform()
		{
			Mat3 r;
			rotation.ToMat3( out r );
			// The rotation becomes the 3×3 part and the local position the translation.
			return new Mat4( r, localPosition );
		}

		//material

		/// <summary>
		/// Setting the name of the material automatically changes all parameters.
		/// </summary>
		[DefaultValue( "Default" )]
		[Category( "Material" )]
		[Editor( typeof( PhysicsWorld.MaterialNameEditor ), typeof( UITypeEditor ) )]
		[RefreshProperties( System.ComponentModel.RefreshProperties.Repaint )]
		public string MaterialName
		{
			get { return materialName; }
			set
			{
				//This is HACK for MapEditor because I don't store current MaterialName data.
				if( value == "__NoChanges" )
					return;

				// The name is stored even when the world has no such material; in that case the
				// five parameters keep their current values.
				materialName = value;

				var m = PhysicsWorld.Instance.GetMaterialDataByName( materialName );
				if( m != null )
				{
					// Each assignment goes through its setter, so values are clamped and the body
					// is recreated once per property.
					Hardness = m.DefaultHardness;
					StaticFriction = m.DefaultStaticFriction;
					DynamicFriction = m.DefaultDynamicFriction;
					Bounciness = m.DefaultBounciness;
					Density = m.DefaultDensity;
				}
			}
		}

		/// <summary>
		/// The hardness of the material.
		/// </summary>
		[Category( "Material" )]
		[Editor( typeof( SingleValueEditor ), typeof( UITypeEditor ) )]
		[EditorLimitsRange( 0, 1 )]
		[DefaultValue( 0.5f )]
		public float Hardness
		{
			get { return hardness; }
			set
			{
				// Clamped to the range 0 to 1, so 1.4 becomes 1 and -0.2 becomes 0.
				MathFunctions.Clamp( ref value, 0, 1 );
				hardness = value;
				Body._ReCreateInWorldInternal();
			}
		}

		/// <summary>
		/// Static friction coefficient.
		/// </summary>
		[Category( "Material" )]
		[Editor( typeof( SingleValueEditor ), typeof( UITypeEditor ) )]
		[EditorLimitsRange( 0, 1 )]
		[DefaultValue( 0.5f )]
		public float StaticFriction
		{
			get { return staticFriction; }
			set
			{
				MathFunctions.Clamp( ref value, 0, 1 );
				staticFriction = value;
				Body._ReCreateInWorldInternal();
			}
		}

		/// <summary>
		/// Dynamic friction coefficient.
		/// </summary>
		[Category( "Material" )]
		[Editor( typeof( SingleValueEditor ), typeof( UITypeEditor ) )]
		[EditorLimitsRange( 0, 1 )]
		[DefaultValue( 0.5f )]
		public float DynamicFriction
		{
			get { return dynamicFriction; }
			set
			{
				MathFunctions.Clamp( ref value, 0, 1 );
				dynamicFriction = value;
				Body._ReCreateInWorldInternal();
			}
		}

		/// <summary>
		/// Bounciness coefficient.
		/// </summary>
		[Category( "Material" )]
		[Editor( typeof( SingleValueEditor ), typeof( UITypeEditor ) )]
		[EditorLimitsRange( 0, 1 )]
		[DefaultValue( 0.5f )]
		public float Bounciness
		{
			get { return bounciness; }
			set
			{
				MathFunctions.Clamp( ref value, 0, 1 );
				bounciness = value;
				Body._ReCreateInWorldInternal();
			}
		}

		/// <summary>
		/// Density coefficient.
		/// </summary>
		[Category( "Material" )]
		[Editor( typeof( SingleValueEditor ), typeof( UITypeEditor ) )]
		[EditorLimitsRange( 0, 10 )]
		[DefaultValue( 0.5f )]
		[RefreshProperties( System.ComponentModel.RefreshProperties.Repaint )]
		public float Density
		{
			get { return density; }
			set
			{
				// The lower bound of 0.0001 keeps the mass (density × volume) positive, so 0 or a
				// negative value becomes 0.0001.
				if( value < .0001f )
					value = .0001f;
				density = value;
				// Density feeds the mass, so the body mass is reset before the body is recreated.
				body.ResetMass();
				Body._ReCreateInWorldInternal();
			}
		}

		/// <summary>
		/// For IFluid shape only. The density of the liquid. 0.0 for water.
		/// </summary>
		[Category( "Special" )]
		[Editor( typeof( SingleValueEditor ), typeof( UITypeEditor ) )]
		[EditorLimitsRange( 0, 10 )]
		[DefaultValue( 0.0f )]
		public float SpecialLiquidDensity
		{
			get { return specialLiquidDensity; }
			set
			{
				// Negative values are raised to 0, which the summary describes as water.
				if( value < 0 )
					value = 0;
				specialLiquidDensity = value;
			}
		}

		/// <summary>
		/// Contact group of this shape.
		/// </summary>
		[Browsable( false )]
		public int ContactGroup
		{
			get { return contactGroup; }
			set
			{
				contactGroup = value;
				// Tells the body about the new group. The Contact setter, by contrast, writes the
				// field directly and only recreates the body.
				body.OnShapeSetContactGroup( this );
			}

		}

		/// <summary>
		/// Gets the axis-aligned bounds of the shape in the world.
		/// </summary>
		/// <returns>Axis-aligned bounds of the shape in the world.</returns>
		public Bounds GetGlobalBounds()
		{
			Bounds r;
			GetGlobalBounds( out r );
			return r;
		}

		/// <summary>
		/// Gets the axis-aligned bounds of the shape in the world.
		/// </summary>
		/// <param name="bounds">Axis-aligned bounds of the shape in the world.</param>
		public abstract void GetGlobalBounds( out Bounds bounds );

		/// <summary>
		/// Whether this shape is generate contacts.
		/// </summary>
		[Category( "_General" )]
		[DefaultValue( true )]
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool Contact
		{
			// True for any group other than NoContactGroup, not only for the default dynamic
			// group.
			get { return contactGroup != PhysicsWorld.Instance.NoContactGroup; }
			set
			{
				if( value )
					contactGroup = PhysicsWorld.Instance.DefaultDynamicContactGroup;
				else
					contactGroup = PhysicsWorld.Instance.NoContactGroup;
				Body._ReCreateInWorldInternal();
			}
		}

		/// <summary>
		/// Returns the first joint found in both bodies' joint lists. It compares every pair, so
		/// the cost is the product of the two list lengths, and it returns null when either list is
		/// null.
		/// </summary>
		static Joint FindBodiesJoint( Body body1, Body body2 )
		{
			var joints1 = body1.Joints;
			var joints2 = body2.Joints;

			if( joints1 != null && joints2 != null )
			{
				for( int n1 = 0; n1 < joints1.Count; n1++ )
				{
					for( int n2 = 0; n2 < joints2.Count; n2++ )
					{
						if( joints1[ n1 ] == joints2[ n2 ] )
							return joints1[ n1 ];
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Three checks in order: the world's contact-group table, a DisableContacts pair flag,
		/// then a joint between the two bodies. Any one of them can refuse the contact.
		/// </summary>
		public bool IsContactableWithShape( Shape shape )
		{
			if( !PhysicsWorld.Instance.IsContactGroupsContactable( this.ContactGroup, shape.ContactGroup ) )
				return false;

			{
				ShapePairFlags flags;
				// The flag lookup runs only when both shapes have dictionaries, and it reads only
				// this shape's entry for the other shape.
				if( this._GetShapePairFlags() != null && shape._GetShapePairFlags() != null )
				{
					if( this._GetShapePairFlags().TryGetValue( shape, out flags ) )
					{
						if( ( flags & ShapePairFlags.DisableContacts ) != 0 )
							return false;
					}
				}
			}

			var joint = FindBodiesJoint( Body, shape.Body );
			if( joint != null )
			{
				// A Fixed joint, or any joint with contacts disabled, suppresses contacts between
				// the bodies it connects.
				if( joint.JointType == Joint.Type.Fixed )
					return false;
				if( !joint.ContactsEnabled )
					return false;
			}

			return true;
		}

		protected internal virtual void OnCopyDataFrom( Shape source )
		{
			// Values go through the setters, so each one recreates the body. MaterialName comes
			// before the material values so that the copied values replace the defaults it
			// applies.
			Name = source.name;
			Position = source.localPosition;
			Rotation = source.rotation;
			ContactGroup = source.contactGroup;

			MaterialName = source.materialName;
			Hardness = source.hardness;
			StaticFriction = source.staticFriction;
			DynamicFriction = source.dynamicFriction;
			Bounciness = source.bounciness;
			Density = source.density;

			SpecialLiquidDensity = source.specialLiquidDensity;
		}

		protected internal virtual bool OnLoad( TextBlock block, string modelFileName )
		{
			//Name
			if( block.IsAttributeExist( "name" ) )
				Name = block.GetAttribute( "name" );

			//Position
			if( block.IsAttributeExist( "position" ) )
				Position = Vec3.Parse( block.GetAttribute( "position" ) );

			//Rotation
			if( block.IsAttributeExist( "rotation" ) )
				Rotation = Quat.Parse( block.GetAttribute( "rotation" ) );

			//Group
			{
				// An unknown group name (-1) logs an error and fails the load. Name, position and
				// rotation have already been applied by then.
				string text = block.GetAttribute( "contactGroup" );
				if( !string.IsNullOrEmpty( text ) )
				{
					int group = PhysicsWorld.Instance.GetContactGroupByName( text );
					if( group == -1 )
					{
						Log.Error( "Invalid contact group name \"{0}\" \"{1}\"", text, modelFileName );
						return false;
					}
					ContactGroup = group;
				}
			}

			//Material
			if( block.IsAttributeExist( "materialName" ) )
				MaterialName = block.GetAttribute( "materialName" );

			//hardness
			if( block.IsAttributeExist( "hardness" ) )
				Hardness = float.Parse( block.GetAttribute( "hardness" ) );
			else
				Hardness = 0.5f;

			//staticFriction
			if( block.IsAttributeExist( "staticFriction" ) )
				StaticFriction = float.Parse( block.GetAttribute( "staticFriction" ) );
			else
				StaticFriction = 0.5f;

			//dynamicFriction
			if( block.IsAttributeExist( "dynamicFriction" ) )
				DynamicFriction = float.Parse( block.GetAttribute( "dynamicFriction" ) );
			else
				DynamicFriction = 0.5f;

			//friction
			if( block.IsAttributeExist( "friction" ) )
			{
				StaticFriction = float.Parse( block.GetAttribute( "friction" ) );
				DynamicFriction = float.Parse( block.GetAttribute( "friction" ) );
			}

			//bounciness
			if( block.IsAttributeExist( "bounciness" ) )
				Bounciness = float.Parse( block.GetAttribute( "bounciness" ) );
			else
				Bounciness = 0.5f;

			//density
			if( block.IsAttributeExist( "density" ) )
				Density = float.Parse( block.GetAttribute( "density" ) );
			else
				Density = 0.5f;

			//specialLiquidDensity
			if( block.IsAttributeExist( "specialLiquidDensity" ) )
				SpecialLiquidDensity = float.Parse( block.GetAttribute( "specialLiquidDensity" ) );


			// The nested "material" child is read last, so its attributes override the top-level
			// ones.
			TextBlock m = block.FindChild( "material" );
			//obsolete
			if( m != null )
			{
				//Material
				if( m.IsAttributeExist( "name" ) )
					MaterialName = m.GetAttribute( "name" );
				if( m.IsAttributeExist( "hardness" ) )
					Hardness = float.Parse( m.GetAttribute( "hardness" ) );
				if( m.IsAttributeExist( "friction" ) )
				{
					StaticFriction = float.Parse( m.GetAttribute( "friction" ) );
					DynamicFriction = float.Parse( m.GetAttribute( "friction" ) );
				}
				if( m.IsAttributeExist( "bounciness" ) )
					Bounciness = float.Parse( m.GetAttribute( "bounciness" ) );
				if( m.IsAttributeExist( "density" ) )
					Density = float.Parse( m.GetAttribute( "density" ) );
			}

			return true;
		}

		protected internal virtual void OnSave( TextBlock block )
		{
			//Name
			if( !string.IsNullOrEmpty( Name ) )
				block.SetAttribute( "name", Name );

			//Position
			if( Position != Vec3.Zero )
				block.SetAttribute( "position", Position.ToString() );

			//Rotation
			if( Rotation != Quat.Identity )
				block.SetAttribute( "rotation", Rotation.ToString() );

			//Group
			if( contactGroup != 0 )
				block.SetAttribute( "contactGroup", PhysicsWorld.Instance.GetContactGroupName( contactGroup ) );

			//Material

			if( materialName != "Default" )
				block.SetAttribute( "materialName", materialName );
			// The 0.5 defaults written here match the values OnLoad assigns when an attribute is
			// missing, so skipped values load back the same.
			if( hardness != .5f )
				block.SetAttribute( "hardness", hardness.ToString() );
			if( staticFriction != .5f )
				block.SetAttribute( "staticFriction", staticFriction.ToString() );
			if( dynamicFriction != .5f )
				block.SetAttribute( "dynamicFriction", dynamicFriction.ToString() );
			if( bounciness != .5f )
				block.SetAttribute( "bounciness", bounciness.ToString() );
			if( density != .5f )
				block.SetAttribute( "density", density.ToString() );

			//specialLiquidDensity
			if( specialLiquidDensity != 0 )
				block.SetAttribute( "specialLiquidDensity", specialLiquidDensity.ToString() );
		}

		/// <summary>
		/// Gets the cached volume of the shape. The volume of the shape.
		/// </summary>
		[Browsable( false )]
		public float Volume
		{
			get
			{
				// Computed on first read and reused until the cache is reset.
				if( cachedVolume < 0 )
					cachedVolume = OnCalculateVolume();
				return cachedVolume;
			}
		}

		protected internal virtual float OnCalculateMass()
		{
			// Example: a density of 0.5 and a volume of 2 give a mass of 1.
			return Density * Volume;
		}

		/// <summary>
		/// Gets shape volume. The volume of the shape.
		/// </summary>
		/// <returns>The volume of the shape.</returns>
		protected internal abstract float OnCalculateVolume();

		/// <summary>
		/// Meant to be called after a change to the geometry, so the next Volume read recomputes
		/// and the body mass is reset.
		/// </summary>
		protected internal void NeedUpdateCachedVolumeAndBodyMass()
		{
			cachedVolume = -1;
			body.ResetMass();
		}

		protected internal abstract void OnDebugRender( Engine.Utils.DebugGeometry debugGeometry, ref Mat4 bodyTransform, bool simpleGeometry );

		protected internal abstract bool OnIsContainsPoint( ref Vec3 localPosition );
		protected internal abstract float OnGetPointDistance( ref Vec3 localPosition );

		[EditorBrowsable( EditorBrowsableState.Never )]
		public Dictionary<Shape, ShapePairFlags> _GetShapePairFlags()
		{
			return pairFlags;
		}
	}
}
