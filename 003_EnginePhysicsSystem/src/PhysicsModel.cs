/*
 * Holds a set of bodies, joints and motors that belong together, and stores them in three arrays
 * that shared static allocators grow and shrink. The Create methods build each object through
 * PhysicsWorld.Instance, give it a free name and the model's user data, and add it; the Destroy
 * methods remove and dispose it. Load and Save move the model to and from a TextBlock tree in a
 * fixed order of bodies, joints, then motors, because joints name bodies and motors name joints or
 * bodies. A second PhysicsModel, kept as the model declaration, serves as a template: world
 * serialization and transform reset pair this model's objects with the declaration's by array
 * index. Clear and Dispose tear objects down motors first and bodies last.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Engine.Utils;
using Engine.MathEx;

namespace Engine.PhysicsSystem
{
	/// <summary>
	/// Defines the physics model.
	/// </summary>
	public sealed class PhysicsModel : IDisposable
	{
		/// <summary>
		/// Template model whose arrays are read in parallel with this one's, index by index, in
		/// SaveWorldSerialization and ResetTransformFromModelDeclaration; both log a fatal error
		/// when it is null. Only code inside the assembly can set it.
		/// </summary>
		internal PhysicsModel modelDeclaration;

		/// <summary>
		/// All three arrays start as the allocator's ZeroArray, so every loop over a new model runs
		/// zero times; Dispose later sets them to null.
		/// </summary>
		Body[] bodies = bodiesAllocator.ZeroArray;
		Joint[] joints = jointsAllocator.ZeroArray;
		Motor[] motors = motorsAllocator.ZeroArray;

		//data for game logic
		object internalUserData;

		/// <summary>
		/// Static, so one allocator per element kind serves every PhysicsModel instance; each call
		/// receives the model's own array by ref.
		/// </summary>
		static ArrayAllocator<Body> bodiesAllocator = new ArrayAllocator<Body>( 8, true, 4 );
		static ArrayAllocator<Joint> jointsAllocator = new ArrayAllocator<Joint>( 8, true, 4 );
		static ArrayAllocator<Motor> motorsAllocator = new ArrayAllocator<Motor>( 8, true, 4 );

		public PhysicsModel()
		{
		}

		/// <summary>
		/// Returns at once after Dispose, which nulls the arrays. Motors are disposed first, then
		/// joints, then bodies, so each object goes before the objects it was created on.
		/// </summary>
		public void Clear()
		{
			if( bodies == null )
				return;

			foreach( Motor motor in motors )
				motor.Dispose();
			motorsAllocator.RemoteAllElements( ref motors );

			foreach( Joint joint in joints )
				joint.Dispose();
			jointsAllocator.RemoteAllElements( ref joints );

			foreach( Body body in bodies )
				body.Dispose();
			bodiesAllocator.RemoteAllElements( ref bodies );
		}

		/// <summary>
		/// Clear must run before the arrays are nulled, because Clear checks bodies for null to
		/// detect a disposed model; a second Dispose then finds bodies null and Clear does nothing.
		/// </summary>
		public void Dispose()
		{
			Clear();

			motors = null;
			joints = null;
			bodies = null;

			GC.SuppressFinalize( this );
		}

		[Browsable( false )]
		public PhysicsModel ModelDeclaration
		{
			get { return modelDeclaration; }
		}

		/// <summary>
		/// The private add and remove helpers skip the naming and user-data setup done by the
		/// Create methods; Load and InternalCopyDataFrom call them directly.
		/// </summary>
		private void AddBody( Body b )
		{
			bodiesAllocator.AddElement( ref bodies, b );
		}

		private void RemoveBody( Body b )
		{
			// Removing an object the array does not hold changes nothing; if an object appears
			// twice, only its first occurrence is removed.
			int index = Array.IndexOf( bodies, b );
			if( index != -1 )
				bodiesAllocator.RemoveElementAt( ref bodies, index );
		}

		private void AddJoint( Joint j )
		{
			jointsAllocator.AddElement( ref joints, j );
		}

		private void RemoveJoint( Joint j )
		{
			int index = Array.IndexOf( joints, j );
			if( index != -1 )
				jointsAllocator.RemoveElementAt( ref joints, index );
		}

		private void AddMotor( Motor m )
		{
			motorsAllocator.AddElement( ref motors, m );
		}

		private void RemoveMotor( Motor m )
		{
			int index = Array.IndexOf( motors, m );
			if( index != -1 )
				motorsAllocator.RemoveElementAt( ref motors, index );
		}

		public Body CreateBody()
		{
			Body b = PhysicsWorld.Instance.CreateBody();
			{
				string name = null;
				// Picks the smallest free number from 1. With body1 and body3 present, body1 is
				// taken and body2 is free, so the new body becomes body2. Each try scans all
				// bodies through GetBody, and the new body is not yet in the array, so it cannot
				// clash with itself.
				for( int n = 1; ; n++ )
				{
					name = "body" + n.ToString();
					if( GetBody( name ) == null )
						break;
				}
				b.Name = name;
			}
			// Copies the model's current user data, so a new body matches the ones the
			// _ChildrenInternalUserData setter already updated.
			b._InternalUserData = internalUserData;

			AddBody( b );
			return b;
		}

		/// <summary>
		/// The body leaves the array before it is disposed. The two sweeps then drop every joint
		/// and motor that reports IsDisposed; they only remove those entries from the arrays and do
		/// not dispose them again.
		/// </summary>
		public void DestroyBody( Body body )
		{
			RemoveBody( body );
			body.Dispose();

			for( int n = 0; n < Joints.Length; n++ )
			{
				if( Joints[ n ].IsDisposed )
				{
					RemoveJoint( Joints[ n ] );
					// After a removal the next element moves into slot n, so n steps back to test
					// that slot again. Joints is read through the property on each pass, so the
					// loop sees the array RemoveJoint left.
					n--;
				}
			}

			for( int n = 0; n < Motors.Length; n++ )
			{
				if( Motors[ n ].IsDisposed )
				{
					RemoveMotor( Motors[ n ] );
					n--;
				}
			}
		}

		/// <summary>
		/// Builds a base name from the type's text with its first character lowercased, then
		/// "Joint", then the first number from 1 that GetJoint does not find; a type that prints as
		/// "Abc" tries abcJoint1, then abcJoint2. Substring(0, 1) needs a non-empty type name.
		/// </summary>
		private void InternalAddJointInitialize( Joint j )
		{
			string typeName = j.JointType.ToString();
			string name = typeName.Substring(
				0, 1 ).ToLower() + typeName.Substring( 1 ) + "Joint";

			{
				string newName = null;
				for( int n = 1; ; n++ )
				{
					newName = name + n.ToString();
					if( GetJoint( newName ) == null )
						break;
				}
				j.Name = newName;
			}
			j._InternalUserData = internalUserData;

			AddJoint( j );
		}

		public Joint CreateJoint( Joint.Type jointType, Body body1, Body body2 )
		{
			Joint j = PhysicsWorld.Instance.CreateJointByType( jointType, body1, body2 );
			InternalAddJointInitialize( j );
			return j;
		}

		/// <summary>
		/// Only motors are swept after the joint is disposed; bodies stay as they are.
		/// </summary>
		public void DestroyJoint( Joint joint )
		{
			RemoveJoint( joint );
			joint.Dispose();

			for( int n = 0; n < Motors.Length; n++ )
			{
				if( Motors[ n ].IsDisposed )
				{
					RemoveMotor( Motors[ n ] );
					n--;
				}
			}
		}

		/// <summary>
		/// Uses the same naming scheme as joints with "Motor" as the suffix: a Geared motor tries
		/// gearedMotor1, then gearedMotor2 if the first name is taken.
		/// </summary>
		private void InternalAddMotorInitialize( Motor m )
		{
			string typeName = m.MotorType.ToString();
			string name = typeName.Substring(
				0, 1 ).ToLower() + typeName.Substring( 1 ) + "Motor";

			{
				string newName = null;
				for( int n = 1; ; n++ )
				{
					newName = name + n.ToString();
					if( GetMotor( newName ) == null )
						break;
				}
				m.Name = newName;
			}
			m._InternalUserData = internalUserData;

			AddMotor( m );
		}

		public GearedMotor CreateGearedMotor( Joint joint, Joint.RotationAxis jointAxis )
		{
			GearedMotor m = PhysicsWorld.Instance.CreateGearedMotor( joint, jointAxis );
			InternalAddMotorInitialize( m );
			return m;
		}

		public ServoMotor CreateServoMotor( Joint joint, Joint.RotationAxis jointAxis )
		{
			ServoMotor m = PhysicsWorld.Instance.CreateServoMotor( joint, jointAxis );
			InternalAddMotorInitialize( m );
			return m;
		}

		public AttractorMotor CreateAttractorMotor( Body body1, Body body2 )
		{
			AttractorMotor m = PhysicsWorld.Instance.CreateAttractorMotor( body1, body2 );
			InternalAddMotorInitialize( m );
			return m;
		}

		/// <summary>
		/// No sweep follows here; only this motor is removed and disposed.
		/// </summary>
		public void DestroyMotor( Motor motor )
		{
			RemoveMotor( motor );
			motor.Dispose();
		}

		// reflection properties

		[Browsable( false )]
		public Body[] Bodies
		{
			// Returns the live array, not a copy.
			get { return bodies; }
		}

		[Category( "General" )]
		[Editor( "Engine.PhysicsSystem.Editor.BodiesCollectionEditor, PhysicsSystem.Editor", typeof( System.Drawing.Design.UITypeEditor ) )]
		[DisplayName( "Bodies" )]
		[EditorBrowsable( EditorBrowsableState.Never )]
		[TypeConverter( typeof( CollectionTypeConverter ) )]
		public List<Body> _BodiesAsListForEditor
		{
			// Each read builds a new List, so edits to that list never reach the model; the
			// matching _Set method replaces the array instead.
			get { return new List<Body>( bodies ); }
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public void _SetBodiesForEditor( Body[] value )
		{
			// Stores a shallow copy of the given array, so later edits to the caller's array do
			// not change the model. Objects missing from the new array are not disposed here, and
			// a null value throws.
			bodies = (Body[])value.Clone();
		}

		[Browsable( false )]
		public Joint[] Joints
		{
			get { return joints; }
		}

		[Category( "General" )]
		[Editor( "Engine.PhysicsSystem.Editor.JointsCollectionEditor, PhysicsSystem.Editor", typeof( System.Drawing.Design.UITypeEditor ) )]
		[DisplayName( "Joints" )]
		[EditorBrowsable( EditorBrowsableState.Never )]
		[TypeConverter( typeof( CollectionTypeConverter ) )]
		public List<Joint> _JointsAsListForEditor
		{
			get { return new List<Joint>( joints ); }
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public void _SetJointsForEditor( Joint[] value )
		{
			joints = (Joint[])value.Clone();
		}

		[Browsable( false )]
		public Motor[] Motors
		{
			get { return motors; }
		}

		[Category( "General" )]
		[Editor( "Engine.PhysicsSystem.Editor.MotorsCollectionEditor, PhysicsSystem.Editor", typeof( System.Drawing.Design.UITypeEditor ) )]
		[DisplayName( "Motors" )]
		[EditorBrowsable( EditorBrowsableState.Never )]
		[TypeConverter( typeof( CollectionTypeConverter ) )]
		public List<Motor> _MotorsAsListForEditor
		{
			get { return new List<Motor>( motors ); }
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public void _SetMotorsForEditor( Motor[] value )
		{
			motors = (Motor[])value.Clone();
		}

		/// <summary>
		/// Linear search that returns the first object with that name, or null. When names repeat,
		/// the earlier element wins. The naming loops and Load both depend on it.
		/// </summary>
		public Body GetBody( string name )
		{
			foreach( Body body in bodies )
			{
				if( body.Name == name )
					return body;
			}
			return null;
		}

		public Joint GetJoint( string name )
		{
			foreach( Joint joint in joints )
			{
				if( joint.Name == name )
					return joint;
			}
			return null;
		}

		public Motor GetMotor( string name )
		{
			foreach( Motor motor in motors )
			{
				if( motor.Name == name )
					return motor;
			}
			return null;
		}

		[Browsable( false )]
		[EditorBrowsable( EditorBrowsableState.Never )]
		public object _ChildrenInternalUserData
		{
			get { return internalUserData; }
			// Setting the value pushes it to every object now in the model. Objects made later by
			// the Create methods copy it. Objects added by Load or InternalCopyDataFrom get it
			// only when this setter runs again.
			set
			{
				internalUserData = value;
				foreach( Body body in Bodies )
					body._InternalUserData = value;
				foreach( Joint joint in Joints )
					joint._InternalUserData = value;
				foreach( Motor motor in Motors )
					motor._InternalUserData = value;
			}
		}

		/// <summary>
		/// With one body, its bounds are returned directly; with none, Bounds.Cleared. Otherwise
		/// the first body's bounds are widened with each later body's bounds through Add.
		/// </summary>
		public void GetGlobalBounds( out Bounds result )
		{
			if( bodies.Length == 1 )
				bodies[ 0 ].GetGlobalBounds( out result );
			else if( bodies.Length == 0 )
				result = Bounds.Cleared;
			else
			{
				Bounds b;
				bodies[ 0 ].GetGlobalBounds( out b );
				for( int n = 1; n < bodies.Length; n++ )
				{
					Bounds b2;
					bodies[ n ].GetGlobalBounds( out b2 );
					b.Add( ref b2 );
				}
				result = b;
			}
		}

		/// <summary>
		/// Returns the same result as the out overload.
		/// </summary>
		public Bounds GetGlobalBounds()
		{
			Bounds result;
			GetGlobalBounds( out result );
			return result;
		}

		/// <summary>
		/// Rebuilds the source's bodies, joints and motors in this model, in that order, because
		/// joints find their new bodies, and motors their new joints, by the index of the matching
		/// source object. The lookup bodies[Array.IndexOf(source.bodies, x)] lines up only when
		/// this model held no bodies before the call; copying into an empty model, the source's
		/// third body maps to bodies[2].
		/// </summary>
		public void InternalCopyDataFrom( PhysicsModel source )
		{
			//create objects and copy simple fields

			foreach( Body body in source.Bodies )
			{
				Body newBody = PhysicsWorld.Instance.CreateBody();
				AddBody( newBody );
				newBody.Copy( body );
			}

			foreach( Joint joint in source.Joints )
			{
				// A joint whose body is not in source.bodies gives index -1, and the array access
				// throws.
				Body body1 = bodies[ Array.IndexOf( source.bodies, joint.Body1 ) ];
				Body body2 = bodies[ Array.IndexOf( source.bodies, joint.Body2 ) ];

				Joint newJoint = PhysicsWorld.Instance.CreateJointByType( joint.JointType, body1, body2 );
				AddJoint( newJoint );
				newJoint.OnCopyDataFrom( joint );
			}

			foreach( Motor motor in source.Motors )
			{
				Motor newMotor = null;
				switch( motor.MotorType )
				{
				case Motor.Type.Geared:
					{
						GearedMotor m = (GearedMotor)motor;
						Joint joint = m.Joint;
						// The axis is carried across by index, because the source axis belongs to
						// the source joint: the axis at index 1 on the source joint becomes the
						// axis at index 1 on the new joint.
						int axisIndex = joint.GetAxisIndex( m.JointAxis );
						Joint newJoint = joints[ Array.IndexOf( source.joints, joint ) ];
						Joint.RotationAxis newJointAxis = (Joint.RotationAxis)newJoint.GetAxisByIndex( axisIndex );
						newMotor = PhysicsWorld.Instance.CreateGearedMotor( newJoint, newJointAxis );
					}
					break;

				case Motor.Type.Servo:
					{
						ServoMotor m = (ServoMotor)motor;
						Joint joint = m.Joint;
						int axisIndex = joint.GetAxisIndex( m.JointAxis );
						Joint newJoint = joints[ Array.IndexOf( source.joints, joint ) ];
						Joint.RotationAxis newJointAxis = (Joint.RotationAxis)newJoint.GetAxisByIndex( axisIndex );
						newMotor = PhysicsWorld.Instance.CreateServoMotor( newJoint, newJointAxis );
					}
					break;

				case Motor.Type.Attractor:
					{
						AttractorMotor m = (AttractorMotor)motor;
						Body body1 = bodies[ Array.IndexOf( source.bodies, m.Body1 ) ];
						Body body2 = bodies[ Array.IndexOf( source.bodies, m.Body2 ) ];
						newMotor = PhysicsWorld.Instance.CreateAttractorMotor( body1, body2 );
					}
					break;

				default:
					Trace.Assert( false );
					break;
				}
				AddMotor( newMotor );
				newMotor.OnCopyDataFrom( motor );
			}
		}

		/// <summary>
		/// Reads bodies, joints and motors in three passes over the same children, so each pass can
		/// resolve names that an earlier pass created, whatever their order in the file. Returns
		/// false at the first missing element or failed child load, and objects already added stay
		/// in the model. Malformed type or jointAxis text makes Enum.Parse or int.Parse throw
		/// instead.
		/// </summary>
		internal bool Load( TextBlock block, string nameOfFile )
		{
			TextBlock modelBlock = block.FindChild( "physicsModel" );
			if( modelBlock == null )
			{
				Log.Error( "PhysicsModel.Load: \"physicsModel\" element not defined \"{0}\".", nameOfFile );
				return false;
			}

			//bodies
			foreach( TextBlock bodyBlock in modelBlock.Children )
			{
				// Blocks named "solid" are read as bodies too.
				if( bodyBlock.Name == "body" || bodyBlock.Name == "solid" )
				{
					Body body = PhysicsWorld.Instance.CreateBody();
					AddBody( body );

					if( !body.Load( bodyBlock, nameOfFile ) )
						return false;
				}
			}

			//joints
			foreach( TextBlock jointBlock in modelBlock.Children )
			{
				if( jointBlock.Name == "joint" )
				{
					// The parse ignores case, matching Save, which writes the type in lower case.
					Joint.Type jointType = (Joint.Type)Enum.Parse( typeof( Joint.Type ), jointBlock.GetAttribute( "type" ), true );
					string body1Name = jointBlock.GetAttribute( "body1" );
					{
						//support import from .scene
						if( jointBlock.IsAttributeExist( "solid1" ) )
							body1Name = jointBlock.GetAttribute( "solid1" );
					}
					string body2Name = jointBlock.GetAttribute( "body2" );
					{
						//support import from .scene
						if( jointBlock.IsAttributeExist( "solid2" ) )
							body2Name = jointBlock.GetAttribute( "solid2" );
					}

					// Body names come from the body blocks read in the first pass; GetBody returns
					// the first body with that name.
					Body body1 = GetBody( body1Name );
					if( body1 == null )
					{
						Log.Error( "Body with name \"{0}\" not exists \"{1}\"", body1Name, nameOfFile );
						return false;
					}
					Body body2 = GetBody( body2Name );
					if( body2 == null )
					{
						Log.Error( "Body with name \"{0}\" not exists \"{1}\"", body2Name, nameOfFile );
						return false;
					}

					Joint joint = PhysicsWorld.Instance.CreateJointByType( jointType, body1, body2 );
					AddJoint( joint );

					if( !joint.OnLoad( jointBlock, nameOfFile ) )
						return false;
				}
			}

			//motors
			foreach( TextBlock motorBlock in modelBlock.Children )
			{
				if( motorBlock.Name == "motor" )
				{
					Motor.Type motorType = (Motor.Type)Enum.Parse(
						typeof( Motor.Type ), motorBlock.GetAttribute( "type" ), true );

					Motor motor = null;
					switch( motorType )
					{
					case Motor.Type.Geared:
						{
							string anchorJointName = motorBlock.GetAttribute( "joint" );
							// jointAxis is an index into the joint's axes, as Save writes it
							// through GetAxisIndex.
							int jointAxis = int.Parse( motorBlock.GetAttribute( "jointAxis" ) );

							Joint joint = GetJoint( anchorJointName );
							if( joint == null )
							{
								Log.Error( "Joint with name \"{0}\" not exists \"{1}\"", anchorJointName, nameOfFile );
								return false;
							}

							Joint.RotationAxis axis = (Joint.RotationAxis)joint.GetAxisByIndex( jointAxis );
							motor = PhysicsWorld.Instance.CreateGearedMotor( joint, axis );
						}
						break;

					case Motor.Type.Servo:
						{
							string anchorJointName = motorBlock.GetAttribute( "joint" );
							int jointAxis = int.Parse( motorBlock.GetAttribute( "jointAxis" ) );

							Joint joint = GetJoint( anchorJointName );
							if( joint == null )
							{
								Log.Error( "Joint with name \"{0}\" not exists \"{1}\"", anchorJointName, nameOfFile );
								return false;
							}

							Joint.RotationAxis axis = (Joint.RotationAxis)joint.GetAxisByIndex( jointAxis );
							motor = PhysicsWorld.Instance.CreateServoMotor( joint, axis );
						}
						break;

					case Motor.Type.Attractor:
						{
							string body1Name = motorBlock.GetAttribute( "body1" );
							{
								//support import from .scene
								if( motorBlock.IsAttributeExist( "solid1" ) )
									body1Name = motorBlock.GetAttribute( "solid1" );
							}
							string body2Name = motorBlock.GetAttribute( "body2" );
							{
								//support import from .scene
								if( motorBlock.IsAttributeExist( "solid2" ) )
									body2Name = motorBlock.GetAttribute( "solid2" );
							}

							Body body1 = GetBody( body1Name );
							if( body1 == null )
							{
								Log.Error( "Body with name \"{0}\" not exists \"{1}\"", body1Name, nameOfFile );
								return false;
							}
							Body body2 = GetBody( body2Name );
							if( body2 == null )
							{
								Log.Error( "Body with name \"{0}\" not exists \"{1}\"", body2Name, nameOfFile );
								return false;
							}

							motor = PhysicsWorld.Instance.CreateAttractorMotor( body1, body2 );
						}
						break;

					default:
						Trace.Assert( false );
						break;
					}
					AddMotor( motor );

					if( !motor.OnLoad( motorBlock, nameOfFile ) )
						return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Writes the format Load reads: one physicsModel child holding all body blocks, then joint
		/// blocks that name their two bodies, then motor blocks that name either a joint plus an
		/// axis index or two bodies. Names are the only link between blocks, so bodies or joints
		/// that share a name would load bound to the first match.
		/// </summary>
		public void Save( TextBlock block )
		{
			TextBlock modelBlock = block.AddChild( "physicsModel" );

			//bodies
			foreach( Body body in Bodies )
			{
				TextBlock bodyBlock = modelBlock.AddChild( "body" );
				body.Save( bodyBlock );
			}

			//joints
			foreach( Joint joint in Joints )
			{
				TextBlock jointBlock = modelBlock.AddChild( "joint" );

				jointBlock.SetAttribute( "type", joint.JointType.ToString().ToLower() );
				jointBlock.SetAttribute( "body1", joint.Body1.Name );
				jointBlock.SetAttribute( "body2", joint.Body2.Name );

				joint.OnSave( jointBlock );
			}

			//motors
			foreach( Motor motor in Motors )
			{
				TextBlock motorBlock = modelBlock.AddChild( "motor" );

				motorBlock.SetAttribute( "type", motor.MotorType.ToString().ToLower() );

				switch( motor.MotorType )
				{
				case Motor.Type.Geared:
					{
						GearedMotor m = (GearedMotor)motor;
						int jointAxis = m.Joint.GetAxisIndex( m.JointAxis );

						motorBlock.SetAttribute( "joint", m.Joint.Name );
						motorBlock.SetAttribute( "jointAxis", jointAxis.ToString() );
					}
					break;

				case Motor.Type.Servo:
					{
						ServoMotor m = (ServoMotor)motor;
						int jointAxis = m.Joint.GetAxisIndex( m.JointAxis );

						motorBlock.SetAttribute( "joint", m.Joint.Name );
						motorBlock.SetAttribute( "jointAxis", jointAxis.ToString() );
					}
					break;

				case Motor.Type.Attractor:
					{
						AttractorMotor m = (AttractorMotor)motor;

						motorBlock.SetAttribute( "body1", m.Body1.Name );
						motorBlock.SetAttribute( "body2", m.Body2.Name );
					}
					break;

				default:
					Trace.Assert( false );
					break;
				}

				motor.OnSave( motorBlock );
			}
		}

		/// <summary>
		/// Pairs the n-th body, joint or motor block under physicsModelData with this model's n-th
		/// object of that kind, in document order. Blocks past the end of the array are ignored,
		/// and objects with no block are left untouched. If the physicsModelData block is missing,
		/// nothing changes.
		/// </summary>
		public void LoadWorldSerialization( TextBlock block )
		{
			if( ModelDeclaration == null )
				Log.Fatal( "PhysicsModel: LoadWorldSerialization: ModelDeclaration == null." );

			TextBlock modelBlock = block.FindChild( "physicsModelData" );
			if( modelBlock != null )
			{
				{
					int index = 0;
					foreach( TextBlock objectBlock in modelBlock.Children )
					{
						if( objectBlock.Name == "body" )
						{
							if( index == this.Bodies.Length )
								break;
							Body obj = this.Bodies[ index ];

							obj.Load2_0( objectBlock );
							index++;
						}
					}
				}
				{
					int index = 0;
					foreach( TextBlock objectBlock in modelBlock.Children )
					{
						if( objectBlock.Name == "joint" )
						{
							if( index == this.Joints.Length )
								break;
							Joint obj = this.Joints[ index ];

							obj.OnLoadWorldSerialization( objectBlock );
							index++;
						}
					}
				}
				{
					int index = 0;
					foreach( TextBlock objectBlock in modelBlock.Children )
					{
						if( objectBlock.Name == "motor" )
						{
							if( index == this.Motors.Length )
								break;
							Motor obj = this.Motors[ index ];

							obj.OnLoadWorldSerialization( objectBlock );
							index++;
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes a block for an object only while n is below the declaration's count of that kind,
		/// passing the declaration's object at the same index to the save call. Objects past that
		/// count are not written, which keeps the positions LoadWorldSerialization pairs by.
		/// </summary>
		public void SaveWorldSerialization( TextBlock block )
		{
			if( ModelDeclaration == null )
				Log.Fatal( "PhysicsModel: SaveWorldSerialization: ModelDeclaration == null." );

			TextBlock modelBlock = block.AddChild( "physicsModelData" );

			for( int n = 0; n < this.Bodies.Length; n++ )
			{
				Body obj = this.Bodies[ n ];
				if( n < ModelDeclaration.Bodies.Length )
				{
					Body objDecl = ModelDeclaration.Bodies[ n ];
					TextBlock objectBlock = modelBlock.AddChild( "body" );
					obj.Save2_0( objDecl, objectBlock );
				}
			}
			for( int n = 0; n < this.Joints.Length; n++ )
			{
				Joint obj = this.Joints[ n ];
				if( n < ModelDeclaration.Joints.Length )
				{
					Joint objDecl = ModelDeclaration.Joints[ n ];
					TextBlock objectBlock = modelBlock.AddChild( "joint" );
					obj.OnSaveWorldSerialization( objDecl, objectBlock );
				}
			}
			for( int n = 0; n < this.Motors.Length; n++ )
			{
				Motor obj = this.Motors[ n ];
				if( n < ModelDeclaration.Motors.Length )
				{
					Motor objDecl = ModelDeclaration.Motors[ n ];
					TextBlock objectBlock = modelBlock.AddChild( "motor" );
					obj.OnSaveWorldSerialization( objDecl, objectBlock );
				}
			}
		}

		/// <summary>
		/// Flags bodies first, then joints, then motors; PopFromWorld clears the flags in reverse
		/// order, so motors and joints drop out before the bodies they were created on.
		/// </summary>
		public void PushToWorld()
		{
			foreach( Body body in Bodies )
				body.PushedToWorld = true;
			foreach( Joint joint in Joints )
				joint.PushedToWorld = true;
			foreach( Motor motor in Motors )
				motor.PushedToWorld = true;
		}

		public void PopFromWorld()
		{
			foreach( Motor motor in Motors )
				motor.PushedToWorld = false;
			foreach( Joint joint in Joints )
				joint.PushedToWorld = false;
			foreach( Body body in Bodies )
				body.PushedToWorld = false;
		}

		/// <summary>
		/// Restores the physics model state from the model declaration.
		/// </summary>
		/// <param name="position">The position.</param>
		/// <param name="rotation">The rotation.</param>
		public void ResetTransformFromModelDeclaration( ref Vec3 position, ref Quat rotation )
		{
			if( modelDeclaration == null )
				Log.Fatal( "PhysicsModel: ResetTransformFromModelDeclaration: modelDeclaration == null." );
			// Bodies and joints are paired with the declaration's by index, so their counts are
			// checked; motors are neither checked nor reset here.
			if( modelDeclaration.Bodies.Length != bodies.Length )
				Log.Fatal( "PhysicsModel: ResetTransformFromModelDeclaration: modelDeclaration.Bodies.Length != bodies.Length." );
			if( modelDeclaration.Joints.Length != joints.Length )
				Log.Fatal( "PhysicsModel: ResetTransformFromModelDeclaration: modelDeclaration.Joints.Length != joints.Length." );

			// Each declared body pose is treated as local to the given pose: the declared position
			// is combined with rotation through Quat.Multiply and offset by position, and the
			// final rotation is rotation times the declared rotation. With identity rotation and
			// position (10, 0, 0), a body declared at (1, 2, 0) is placed at (11, 2, 0) with its
			// declared rotation.
			for( int n = 0; n < bodies.Length; n++ )
			{
				Body body = bodies[ n ];
				Vec3 pos = modelDeclaration.Bodies[ n ].Position;
				Quat rot = modelDeclaration.Bodies[ n ].Rotation;
				Vec3 pos2;
				Quat.Multiply( ref pos, ref rotation, out pos2 );
				Vec3 finalPos;
				Vec3.Add( ref position, ref pos2, out finalPos );
				Quat finalRot;
				Quat.Multiply( ref rotation, ref rot, out finalRot );
				body.SetTransformOnly( ref finalPos, ref finalRot );
			}

			// Each joint receives its declaration and the model-wide pose, and its own
			// OnResetTransformFromModelDeclaration applies them.
			for( int n = 0; n < joints.Length; n++ )
			{
				Joint joint = joints[ n ];
				Joint jointDeclaration = modelDeclaration.Joints[ n ];
				joint.OnResetTransformFromModelDeclaration( jointDeclaration, ref position, ref rotation );
			}
		}

	}
}
