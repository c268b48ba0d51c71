using System;
using System.Drawing.Design;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using Engine.MathEx;
using Engine.Utils;
namespace Engine.PhysicsSystem
{
 /// <summary>
	/// Represents a dynamic entity in the physics world. 
	/// </summary>
	public abstract class Body : IDisposable
	{
		internal LinkedListNode<Body> levelNode;
		internal Vec3 position;
		Vec3 oldPosition;
		internal Vec3 lastStepLinearVelocity;
		internal Vec3 lastStepAngularVelocity;
		internal int sleepingStepsAfterLastPositionSet;
		bool isStatic;
		internal List<Joint> joints;
		List<Motor> motors;
		internal int worldIndex;
		bool disposed;
		object internalUserData;
		object userData;
		bool pushedToWorld;
		Vec3 linearVelocity;
		Vec3 angularVelocity;
		bool sleeping;
		List<Force> forces;
		Bounds bounds;
		bool ccd;
		bool transformIsDirty;
		CollisionDelegate collision;
		internal Quat rotation = Quat.Identity;
		Quat oldRotation = Quat.Identity;
		float linearDamping = .15f;
		float angularDamping = .15f;
		string name = "";
		float sleepiness = .5f;
		float mass = -1;
		bool oldAABBDirty = true;
		bool enableGravity = true;

		protected Body()
		{
			levelNode = new LinkedListNode<Body>( this );
		}

		/// <summary>
		/// Releases all resources used by the <see cref="Body"/>.
		/// </summary>
		public void Dispose()
		{
			// Disposing twice does nothing after the first call. The body leaves the world first,
			// then motors, joints and shapes are disposed.
			if( !disposed )
			{
				PushedToWorld = false;

				//destroy motors
				if( motors != null )
					while( motors.Count != 0 )
						motors[ motors.Count - 1 ].Dispose();

				//destroy joints
				if( joints != null )
					while( joints.Count != 0 )
						joints[ joints.Count - 1 ].Dispose();

				//destroy shapes
				foreach( Shape shape in shapes )
					shape.OnDispose();
				shapesAllocator.RemoteAllElements( ref shapes );
				disposed = true;
			}

			GC.SuppressFinalize( this );
		}

		/// <summary>
		/// Is the object disposed.
		/// </summary>
		[Browsable( false )]
		public bool IsDisposed
		{
			get { return disposed; }
		}

		/// <summary>
		/// The name of body.
		/// </summary>
		[Category( "_General" )]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false )]
		public object _InternalUserData
		{
			get { return internalUserData; }
			set { internalUserData = value; }
		}

		/// <summary>
		/// Data context as an arbitrary object.
		/// </summary>
		[Browsable( false )]
		public object UserData
		{
			get { return userData; }
			set { userData = value; }
		}

		/// <summary>
		/// Set unmoveable(static) or moveable(dynamic) state for body.
		/// </summary>
		[Category( "_General" )]
		[DefaultValue( false )]
		public bool Static
		{
			get
			{
				return isStatic;
			}
			set
			{
				if( isStatic == value )
					return;

				// Leaving the world before the static flag changes and rejoining afterwards makes
				// the world pick up the new state when the body is added again.
				bool realized = pushedToWorld;
				if( realized )
					PushedToWorld = false;
				isStatic = value;

				// A static body is forced asleep with zero velocity and loses its queued forces;
				// AddForce ignores static bodies, so the list stays empty until the body turns
				// dynamic.
				if( isStatic )
				{
					Sleeping = true;
					linearVelocity = Vec3.Zero;
					angularVelocity = Vec3.Zero;
					LinearVelocity = Vec3.Zero;
					AngularVelocity = Vec3.Zero;
					forces = null;
				}
				else
					Sleeping = false;

				if( realized )
					PushedToWorld = true;
			}
		}



		/// <summary>
		/// Gets an array of shapes of body.
		/// </summary>
		[Browsable( false )]
		public Shape[] Shapes
		{
			get { return shapes; }
		}

		[Category( "_General" )]
		[DisplayName( "Shapes" )]
		[EditorBrowsable( EditorBrowsableState.Never )]
		[TypeConverter( typeof( CollectionTypeConverter ) )]
		[Editor( "Engine.PhysicsSystem.Editor.ShapesCollectionEditor, PhysicsSystem.Editor", typeof( UITypeEditor ) )]
		public List<Shape> _ShapesAsListForEditor
		{
			get
			{
				return new List<Shape>( shapes );
			}
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public void _SetShapesForEditor( Shape[] value )
		{
			// The array is cloned so the editor's array and the body's do not share storage; the
			// index of each shape is then rewritten to match its new slot.
			shapes = (Shape[])value.Clone();

			//reset shape indeces
			for( int n = 0; n < shapes.Length; n++ )
				shapes[n].bodyIndex = n;

			// Shapes changed, so the body is taken out of the world and added back so it is
			// rebuilt with the new set.
			_ReCreateInWorldInternal();
		}

		/// <summary>
		/// Called after <see cref="Body.Position"/> property has changed. 
		/// </summary>
		protected virtual void OnSetPosition()
		{
			// Setting the position directly also resets the old position, so the next
			// interpolation does not sweep from the previous location.
			oldPosition = Position;
			oldAABBDirty = true;
		}

		/// <summary>
		/// Called after <see cref="Body.Rotation"/> property has changed. 
		/// </summary>
		protected virtual void OnSetRotation()
		{
			// Setting the rotation directly also resets the old rotation, so interpolation does
			// not turn the body from its previous orientation.
			oldRotation = Rotation;
			oldAABBDirty = true;
		}

		/// <summary>
		/// The position of the body.
		/// </summary>
		[Category( "Transform" )]
		[DefaultValue( typeof( Vec3 ), "0 0 0" )]
		public Vec3 Position
		{
			get { return position; }
			set
			{
				position = value;

				OnSetPosition();
			}
		}

		/// <summary>
		/// The rotation of the body.
		/// </summary>
		[Category( "Transform" )]
		[DefaultValue( typeof( Quat ), "0 0 0" )]
		public Quat Rotation
		{
			get { return rotation; }
			set
			{
				rotation = value;

				OnSetRotation();
			}
		}

		/// <summary>
		/// Position is stored and its hook run before rotation, so each hook sees its own value
		/// already assigned.
		/// </summary>
		internal void SetTransformOnly( ref Vec3 position, ref Quat rotation )
		{
			this.position = position;
			OnSetPosition();

			this.rotation = rotation;
			OnSetRotation();
		}

		/// <summary>
		/// Gets the transformation of the body.
		/// </summary>
		/// <returns>A Mat4 matrix.</returns>
		public Mat4 GetTransform()
		{
			Mat3 m;
			rotation.ToMat3( out m );
			return new Mat4( m, position );
		}

		/// <summary>
		/// The previous position of the body. This is using for calculate the interpolation.
		/// </summary>
		[Browsable( false )]
		public Vec3 OldPosition
		{
			get { return oldPosition; }
			set { oldPosition = value; }
		}

		/// <summary>
		/// The previous orientation of the body. This is using for calculate the interpolation.
		/// </summary>
		[Browsable( false )]
		public Quat OldRotation
		{
			get { return oldRotation; }
			set { oldRotation = value; }
		}

		/// <summary>
		/// Gets the linear velocity from the last simulation tick.
		/// </summary>
		[Browsable( false )]
		public Vec3 LastStepLinearVelocity
		{
			get { return lastStepLinearVelocity; }
		}

		/// <summary>
		/// Gets the angular velocity from the last simulation tick.
		/// </summary>
		[Browsable( false )]
		public Vec3 LastStepAngularVelocity
		{
			get { return lastStepAngularVelocity; }
		}

		/// <summary>
		/// Gets or sets the linear velocity of the body.
		/// </summary>
		[Browsable( false )]
		public Vec3 LinearVelocity
		{
			get { return linearVelocity; }
			set
			{
				// Velocity on a static body is ignored, but the last-step value and the
				// OnSetLinearVelocity notification still happen and use the stored value.
				if( !Static )
				{
					linearVelocity = value;
					// Giving a sleeping body a non-zero velocity wakes it; assigning zero leaves
					// it asleep.
					if( sleeping && value != Vec3.Zero )
						Sleeping = false;
				}

				lastStepLinearVelocity = LinearVelocity;
				OnSetLinearVelocity();
			}
		}

		protected abstract void OnSetLinearVelocity();

		/// <summary>
		/// Gets or sets the angular velocity of the body.
		/// </summary>
		[Browsable( false )]
		public Vec3 AngularVelocity
		{
			get { return angularVelocity; }
			set
			{
				if( !Static )
				{
					angularVelocity = value;
					if( sleeping && value != Vec3.Zero )
						Sleeping = false;
				}

				lastStepAngularVelocity = AngularVelocity;
				OnSetAngularVelocity();
			}
		}

		protected abstract void OnSetAngularVelocity();

		/// <summary>
		/// Gets or sets current forced sleep state of the body.
		/// </summary>
		[Browsable( false )]
		public bool Sleeping
		{
			get
			{
				return sleeping;
			}
			set
			{
				if( sleeping == value )
					return;

				// A static body can never be woken: any assignment to Sleeping leaves it true.
				if( !Static )
					sleeping = value;
				else
					sleeping = true;

				OnSetSleeping();

				// When falling asleep, the previous transform is pinned to the current one so
				// interpolation between old and new stops moving the body.
				if( sleeping )
				{
					OldPosition = position;
					OldRotation = rotation;
				}
			}
		}

		protected abstract void OnSetSleeping();

		/// <summary>
		/// Sets the sleep sensitivity of the body.
		/// </summary>
		[Category( "_General" )]
		[EditorLimitsRange( 0, 1 )]
		[Editor( typeof( SingleValueEditor ), typeof( UITypeEditor ) )]
		[DefaultValue( .5f )]
		public virtual float Sleepiness
		{
			get
			{
				return sleepiness;
			}
			set
			{
				// Values outside 0 to 1 are clamped, for example 1.5 becomes 1.
				MathFunctions.Clamp( ref value, 0, 1 );
				sleepiness = value;
			}
		}

		/// <summary>
		/// The linear damping of the body. 
		/// </summary>
		[Category( "Damping" )]
		[EditorLimitsRange( 0, 3 )]
		[DefaultValue( .15f )]
		[Editor( typeof( SingleValueEditor ), typeof( UITypeEditor ) )]
		public float LinearDamping
		{
			get { return linearDamping; }
			set
			{
				// Negative damping becomes 0; no upper limit is applied here, only in the editor
				// range.
				if( value < 0 )
					value = 0;
				linearDamping = value;

				OnSetLinearDamping();
			}
		}

		protected abstract void OnSetLinearDamping();

		/// <summary>
		/// The angular damping of the body.
		/// </summary>
		[Category( "Damping" )]
		[Editor( typeof( SingleValueEditor ), typeof( UITypeEditor ) )]
		[EditorLimitsRange( 0, 3 )]
		[DefaultValue( .15f )]
		public float AngularDamping
		{
			get { return angularDamping; }
			set
			{
				if( value < 0 )
					value = 0;
				angularDamping = value;

				OnSetAngularDamping();
			}
		}

		protected abstract void OnSetAngularDamping();

		/// <summary>
		/// Gets the inertia tensor of the body.
		/// </summary>
		/// <returns>The inertia tensor.</returns>
		public abstract Mat3 GetInertiaTensor();

		/// <summary>
		/// Determines whether the body uses continuous collision detection.
		/// </summary>
		[DefaultValue( false )]
		[Category( "_General" )]
		[Description( "Continuous collision detection." )]
		public bool CCD
		{
			get
			{
				return ccd;
			}
			set
			{
				ccd = value;

				_ReCreateInWorldInternal();
			}
		}

		/// <summary>
		/// Determine whether this instance contains a specified point in world space.
		/// </summary>
		/// <param name="pos">The specified point in world space.</param>
		/// <returns>True if point inside the body.</returns>
		public bool IsContainsPoint( Vec3 pos )
		{
			Vec3 localPoint = pos - Position;
			// The world point is moved into body space and then into each shape's space, so every
			// shape tests the point in its own local frame.
			if( Rotation != Quat.Identity )
				localPoint *= Rotation.GetInverse();

			foreach( Shape shape in Shapes )
			{
				Vec3 point = localPoint - shape.Position;
				if( shape.Rotation != Quat.Identity )
					point *= shape.Rotation.GetInverse();
				if( shape.OnIsContainsPoint( ref point ) )
					return true;
			}
			return false;
		}

		/// <summary>
		/// Gets a distance from a point to a body.
		/// </summary>
		/// <param name="pos">The specified point in world space.</param>
		/// <returns>Distance from a point to a body. If point inside the body and any shape return negative distance.  </returns>
		public float GetPointDistance( Vec3 pos )
		{
			// -1 marks "no distance yet", so the first shape's distance is always taken, even if
			// it is negative.
			float distance = -1;

			Vec3 localPoint = pos - Position;
			if( Rotation != Quat.Identity )
				localPoint *= Rotation.GetInverse();

			//speed optimization for single shape
			if( Shapes.Length == 1 )
			{
				Shape shape = shapes[ 0 ];

				Vec3 pt = localPoint - shape.Position;
				if( shape.Rotation != Quat.Identity )
					pt *= shape.Rotation.GetInverse();
				return shape.OnGetPointDistance( ref pt );
			}

			foreach( Shape shape in Shapes )
			{
				Vec3 pt = localPoint - shape.Position;
				if( shape.Rotation != Quat.Identity )
					pt *= shape.Rotation.GetInverse();
				float dist = shape.OnGetPointDistance( ref pt );

				if( distance == -1 || dist < distance )
					distance = dist;
			}
			return distance;
		}

		public override string ToString()
		{
			if( string.IsNullOrEmpty( Name ) )
				return "Body";
			return "Body: " + Name;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the body is added to the physics world.
		/// </summary>
		[Browsable( false )]
		public virtual bool PushedToWorld
		{
			get { return pushedToWorld; }
			set
			{
				if( pushedToWorld == value )
					return;
				pushedToWorld = value;

				// levelNode is created once in the constructor and reused, so a body can be in the
				// world list at most once; the equality guard above prevents adding the node
				// twice.
				if( pushedToWorld )
					PhysicsWorld.Instance.bodies.AddLast( levelNode );
				else
				{
					// While the world is iterating its body list, unlinking now would disturb that
					// loop, so the removal is queued in disposingBodies instead.
					if( PhysicsWorld.Instance.insideSimulation )
						PhysicsWorld.Instance.disposingBodies.Add( this );
					else
						PhysicsWorld.Instance.bodies.Remove( levelNode );
				}

				oldAABBDirty = true;
			}
		}

		protected void UpdateDataFromLibrary( ref Vec3 position, ref Quat rotation,
			ref Vec3 linearVelocity, ref Vec3 angularVelocity, bool sleeping )
		{
			// Bounds are only marked stale and the change flag set when the transform actually
			// differs, so an unchanged step keeps the cached bounds.
			if( this.position != position || this.rotation != rotation )
			{
				oldAABBDirty = true;
				this.position = position;
				this.rotation = rotation;
				_TransformHasChangedByLibrary = true;
			}
			this.linearVelocity = linearVelocity;
			this.angularVelocity = angularVelocity;
			this.sleeping = sleeping;

			// Static or sleeping bodies do not move between steps, so the old transform is kept
			// equal to the new one and interpolation has nothing to blend.
			if( isStatic || sleeping )
			{
				oldPosition = position;
				oldRotation = rotation;
			}
		}

		/// <summary>
		/// Removing the body and adding it back rebuilds its representation in the world; a body
		/// that is not in the world only gets its bounds marked stale.
		/// </summary>
		public void _ReCreateInWorldInternal()
		{
			oldAABBDirty = true;
			if( pushedToWorld )
			{
				PushedToWorld = false;
				PushedToWorld = true;
			}
		}

		/// <summary>
		/// Gets the mass of the body.
		/// </summary>
		[Category( "Mass" )]
		public float Mass
		{
			get
			{
				if( isStatic )
					return 0;

				// A negative mass means not yet calculated; the sum of shape masses is then cached
				// until ResetMass sets it back to -1. Static bodies always report 0.
				if( mass < 0 )
				{
					mass = 0;
					foreach( Shape shape in Shapes )
						mass += shape.OnCalculateMass();
				}
				return mass;
			}
		}

		public Shape CreateShapeByType( Shape.Type shapeType )
		{
			switch( shapeType )
			{
			case Shape.Type.Box:
				return CreateBoxShape();
			case Shape.Type.Sphere:
				return CreateSphereShape();
			case Shape.Type.Capsule:
				return CreateCapsuleShape();
			case Shape.Type.Cylinder:
				return CreateCylinderShape();
			case Shape.Type.Mesh:
				return CreateMeshShape();
			case Shape.Type.HeightField:
				return CreateHeightFieldShape();
			case Shape.Type.PhysXWheel:
				return CreatePhysXWheelShape();
			}

			// Built-in types are handled above, so any value below Custom that reaches this point
			// is not a valid type.
			if( (int)shapeType < (int)Shape.Type._Custom1 )
			{
				Log.Fatal( "Body: CreateShapeByType: Invalid shape type." );
				return null;
			}

			if( !PhysicsWorld.Instance.IsCustomShapeRealized( shapeType ) )
				Log.Fatal( "Body: CreateShapeByType: Custom shape \"{0}\" is not realized.", shapeType );

			return CreateCustomShape( shapeType );
		}

		/// <summary>
		/// Creates the box shape.
		/// </summary>
		/// <returns>An instance of the <see cref="BoxShape"/> class.</returns>
		public BoxShape CreateBoxShape()
		{
			return new BoxShape( this );
		}

		/// <summary>
		/// Creates the sphere shape.
		/// </summary>
		/// <returns>An instance of the <see cref="SphereShape"/> class.</returns>
		public SphereShape CreateSphereShape()
		{
			return new SphereShape( this );
		}

		/// <summary>
		/// Creates the capsule shape.
		/// </summary>
		/// <returns>An instance of the <see cref="CapsuleShape"/> class.</returns>
		public CapsuleShape CreateCapsuleShape()
		{
			return new CapsuleShape( this );
		}

		/// <summary>
		/// Creates the Cylinder shape.
		/// </summary>
		/// <returns>An instance of the <see cref="CylinderShape"/> class.</returns>
		public CylinderShape CreateCylinderShape()
		{
			return new CylinderShape( this );
		}

		/// <summary>
		/// Creates the mesh shape.
		/// </summary>
		/// <returns>An instance of the <see cref="MeshShape"/> class.</returns>
		public MeshShape CreateMeshShape()
		{
			return new MeshShape( this );
		}

		/// <summary>
		/// Creates the height field shape.
		/// </summary>
		/// <returns>An instance of the <see cref="HeightFieldShape"/> class.</returns>
		public HeightFieldShape CreateHeightFieldShape()
		{
			if( !PhysicsWorld.Instance.IsHeightFieldShapeSupported )
			{
				Log.Fatal( "Physics System: HeightField shapes not supported." );
				return null;
			}
			return new HeightFieldShape( this );
		}

		/// <summary>
		/// Creates the PhysX vehicle wheel shape.
		/// </summary>
		/// <returns>An instance of the <see cref="PhysXWheelShape"/> class.</returns>
		public PhysXWheelShape CreatePhysXWheelShape()
		{
			return new PhysXWheelShape( this );
		}

		public Shape CreateCustomShape( Shape.Type shapeType )
		{
			return PhysicsWorld.Instance.OnCreateCustomShape( shapeType, this );
		}

		/// <summary>
		/// Destroys the specified shape.
		/// </summary>
		/// <param name="shape">The shape to destroy.</param>
		public void DestroyShape( Shape shape )
		{
			if( shape.Body != this )
				Log.Fatal( "Body.DestroyShape: Invalid shape." );

			// The body leaves the world while its shape array changes and rejoins afterwards, so
			// the world never sees a half-updated set of shapes.
			bool oldPushedToWorld = PushedToWorld;
			if( oldPushedToWorld )
				PushedToWorld = false;

			shape.OnDispose();

			int index = Array.IndexOf( shapes, shape );
			if( index != -1 )
				shapesAllocator.RemoveElementAt( ref shapes, index );

			// Removal shifts the later shapes down, so every bodyIndex is renumbered to
			// match its new position.
			for( int n = 0; n < shapes.Length; n++ )
				shapes[n].bodyIndex = n;

			ResetMass();
			oldAABBDirty = true;
			if( oldPushedToWorld )
				PushedToWorld = true;
		}

		/// <summary>
		/// Bounds are rebuilt lazily only when a transform, shape or world change has marked them
		/// stale; they start at the body position, so a body with no shapes has point bounds.
		/// </summary>
		void GetGlobalBoundsInternal()
		{
			if( oldAABBDirty )
			{
				bounds = new Bounds( position );

				//Global Bounds
				Bounds globalBounds;
				foreach( Shape shape in Shapes )
				{
					shape.GetGlobalBounds( out globalBounds );
					bounds.Add( ref globalBounds );
				}

				oldAABBDirty = false;
			}
		}

		/// <summary>
		/// Gets the calculated global (world) bounds of the body.
		/// </summary>
		/// <param name="result">The calculated bounds of the body.</param>
		public void GetGlobalBounds( out Bounds result )
		{
			GetGlobalBoundsInternal();
			result = bounds;
		}

		/// <summary>
		/// Gets the calculated global (world) bounds of the body.
		/// </summary>
		/// <returns>Bounds of the body.</returns>
		public Bounds GetGlobalBounds()
		{
			GetGlobalBoundsInternal();
			return bounds;
		}

		/// <summary>
		/// Renders a debug geometry.
		/// </summary>
		/// <param name="debugGeometry">The debug geometry.</param>
		/// <param name="timeInterpolate">The time interpolation factor.</param>
		/// <param name="alpha">The transparent value.</param>
		/// <param name="simpleGeometry">Only render the faster or simple geometry.</param>
		public void DebugRender( DebugGeometry debugGeometry, float timeInterpolate, float alpha, bool simpleGeometry )
		{
			if( PhysicsWorld.Instance.useFixedRenderColor )
				debugGeometry.Color = PhysicsWorld.Instance.fixedRenderColor;
			else
				debugGeometry.Color = sleeping ? new ColorValue( 0, 0, 1, alpha ) : new ColorValue( 0, 1, 0, alpha );

			//interpolate the render position
			Vec3 position = OldPosition * ( 1 - timeInterpolate ) + Position * timeInterpolate;
			Quat rotation = Quat.Slerp( OldRotation, Rotation, timeInterpolate );

			Mat4 bodyTransform = new Mat4( rotation.ToMat3(), position );

			foreach( Shape shape in Shapes )
				shape.OnDebugRender( debugGeometry, ref bodyTransform, simpleGeometry );
		}

		internal void Copy( Body from )
		{
			Name = from.name;
			// Static is copied before velocities, because setting velocity on a static body is
			// ignored.
			Static = from.isStatic;
			// Sleeping is set before the velocities, so a non-zero velocity copied afterwards
			// wakes the body again.
			Sleeping = from.sleeping;
			Sleepiness = from.sleepiness;
			LinearDamping = from.linearDamping;
			AngularDamping = from.angularDamping;

			LinearVelocity = from.linearVelocity;
			AngularVelocity = from.angularVelocity;

			Position = from.position;
			Rotation = from.rotation;

			CCD = from.ccd;
			EnableGravity = from.EnableGravity;

			// Shapes are added to those already on this body, not put in their place.
			foreach( Shape shape in from.Shapes )
			{
				Shape newShape = CreateShapeByType( shape.ShapeType );
				newShape.OnCopyDataFrom( shape );
			}
		}

		internal bool Load( TextBlock block, string fileName )
		{
			Name = block.Data;

			if( block.IsAttributeExist( "static" ) )
				Static = bool.Parse( block.GetAttribute( "static" ) );
			if( block.IsAttributeExist( "sleeping" ) )
				Sleeping = bool.Parse( block.GetAttribute( "sleeping" ) );
			if( block.IsAttributeExist( "sleepiness" ) )
				Sleepiness = float.Parse( block.GetAttribute( "sleepiness" ) );
			if( block.IsAttributeExist( "linearDamping" ) )
				LinearDamping = float.Parse( block.GetAttribute( "linearDamping" ) );
			if( block.IsAttributeExist( "angularDamping" ) )
				AngularDamping = float.Parse( block.GetAttribute( "angularDamping" ) );

			if( block.IsAttributeExist( "linearVelocity" ) )
				LinearVelocity = Vec3.Parse( block.GetAttribute( "linearVelocity" ) );
			if( block.IsAttributeExist( "angularVelocity" ) )
				AngularVelocity = Vec3.Parse( block.GetAttribute( "angularVelocity" ) );

			if( block.IsAttributeExist( "position" ) )
				Position = Vec3.Parse( block.GetAttribute( "position" ) );
			if( block.IsAttributeExist( "rotation" ) )
				Rotation = Quat.Parse( block.GetAttribute( "rotation" ) );

			if( block.IsAttributeExist( "ccd" ) )
				CCD = bool.Parse( block.GetAttribute( "ccd" ) );

			if( block.IsAttributeExist( "enableGravity" ) )
				EnableGravity = bool.Parse( block.GetAttribute( "enableGravity" ) );

			// Only children named "shape" are read; the shape type is parsed ignoring case, since
			// Save writes it in lower case.
			foreach( TextBlock child in block.Children )
			{
				if( child.Name != "shape" )
					continue;

				Shape.Type type = (Shape.Type)Enum.Parse( typeof( Shape.Type ), child.GetAttribute( "type" ), true );

				Shape shape = CreateShapeByType( type );
				// Loading stops at the first shape that fails, leaving the shapes made so far on
				// the body.
				if( !shape.OnLoad( child, fileName ) )
					return false;
			}

			return true;
		}

		internal void Save( TextBlock block )
		{
			block.Data = Name;

			// Only values that differ from the field defaults are written, so Load keeps the
			// default when an attribute is absent.
			if( Static )
				block.SetAttribute( "static", Static.ToString() );
			// Sleeping is not written for static bodies because a static body is always asleep.
			if( Sleeping && !Static )
				block.SetAttribute( "sleeping", Sleeping.ToString() );
			if( Sleepiness != .5f )
				block.SetAttribute( "sleepiness", Sleepiness.ToString() );

			if( LinearDamping != .15f )
				block.SetAttribute( "linearDamping", LinearDamping.ToString() );
			if( AngularDamping != .15f )
				block.SetAttribute( "angularDamping", AngularDamping.ToString() );

			if( LinearVelocity != Vec3.Zero )
				block.SetAttribute( "linearVelocity", LinearVelocity.ToString() );
			if( AngularVelocity != Vec3.Zero )
				block.SetAttribute( "angularVelocity", AngularVelocity.ToString() );

			if( Position != Vec3.Zero )
				block.SetAttribute( "position", Position.ToString() );
			if( Rotation != Quat.Identity )
				block.SetAttribute( "rotation", Rotation.ToString() );

			if( CCD )
				block.SetAttribute( "ccd", CCD.ToString() );

			if( !EnableGravity )
				block.SetAttribute( "enableGravity", EnableGravity.ToString() );

			foreach( Shape shape in Shapes )
			{
				TextBlock shapeBlock = block.AddChild( "shape" );
				shapeBlock.SetAttribute( "type", shape.ShapeType.ToString().ToLower() );
				shape.OnSave( shapeBlock );
			}
		}

		internal void Load2_0( TextBlock block )
		{
			if( block.IsAttributeExist( "name" ) )
				Name = block.GetAttribute( "name" );

			if( block.IsAttributeExist( "static" ) )
				Static = bool.Parse( block.GetAttribute( "static" ) );
			if( block.IsAttributeExist( "sleeping" ) )
				Sleeping = bool.Parse( block.GetAttribute( "sleeping" ) );
			if( block.IsAttributeExist( "sleepiness" ) )
				Sleepiness = float.Parse( block.GetAttribute( "sleepiness" ) );
			if( block.IsAttributeExist( "linearDamping" ) )
				LinearDamping = float.Parse( block.GetAttribute( "linearDamping" ) );
			if( block.IsAttributeExist( "angularDamping" ) )
				AngularDamping = float.Parse( block.GetAttribute( "angularDamping" ) );

			if( block.IsAttributeExist( "linearVelocity" ) )
				LinearVelocity = Vec3.Parse( block.GetAttribute( "linearVelocity" ) );
			if( block.IsAttributeExist( "angularVelocity" ) )
				AngularVelocity = Vec3.Parse( block.GetAttribute( "angularVelocity" ) );

			if( block.IsAttributeExist( "position" ) )
				Position = Vec3.Parse( block.GetAttribute( "position" ) );
			if( block.IsAttributeExist( "rotation" ) )
				Rotation = Quat.Parse( block.GetAttribute( "rotation" ) );

			if( block.IsAttributeExist( "ccd" ) )
				CCD = bool.Parse( block.GetAttribute( "ccd" ) );

			if( block.IsAttributeExist( "enableGravity" ) )
				EnableGravity = bool.Parse( block.GetAttribute( "enableGravity" ) );
		}

		/// <summary>
		/// Values are written only when they differ from defaultBody, except position and rotation,
		/// which are always written.
		/// </summary>
		internal void Save2_0( Body defaultBody, TextBlock block )
		{
			if( Name != defaultBody.Name )
				block.SetAttribute( "name", Name.ToString() );

			if( Static != defaultBody.Static )
				block.SetAttribute( "static", Static.ToString() );
			if( !Static && Sleeping != defaultBody.Sleeping )
				block.SetAttribute( "sleeping", Sleeping.ToString() );
			if( Sleepiness != defaultBody.Sleepiness )
				block.SetAttribute( "sleepiness", Sleepiness.ToString() );

			if( LinearDamping != defaultBody.LinearDamping )
				block.SetAttribute( "linearDamping", LinearDamping.ToString() );
			if( AngularDamping != defaultBody.AngularDamping )
				block.SetAttribute( "angularDamping", AngularDamping.ToString() );

			if( LinearVelocity != Vec3.Zero || LinearVelocity != defaultBody.LinearVelocity )
				block.SetAttribute( "linearVelocity", LinearVelocity.ToString() );
			if( AngularVelocity != Vec3.Zero || AngularVelocity != defaultBody.AngularVelocity )
				block.SetAttribute( "angularVelocity", AngularVelocity.ToString() );

			block.SetAttribute( "position", Position.ToString() );
			block.SetAttribute( "rotation", Rotation.ToString() );

			if( CCD != defaultBody.CCD )
				block.SetAttribute( "ccd", CCD.ToString() );

			if( EnableGravity != defaultBody.EnableGravity )
				block.SetAttribute( "enableGravity", EnableGravity.ToString() );
		}

		/// <summary>
		/// Applies a force to the body over time.
		/// </summary>
		/// <param name="type">The type of the operation.</param>
		/// <param name="duration">The duration of the operation.</param>
		/// <param name="vector">An amount of motion in the current direction given by the vector.</param>
		/// <param name="position">The position to apply a force.</param>
		public void AddForce( ForceType type, float duration, Vec3 vector, Vec3 position )
		{
			if( isStatic )
				return;

			if( forces == null )
				forces = new List<Force>();
			forces.Add( new Force( type, duration, vector, position ) );
		}

		internal void ProcessForces( float delta )
		{
			if( forces == null || forces.Count == 0 )
				return;

			// Forces are removed by swapping in the last element and shrinking the list, so n only
			// advances when the current force is kept; list order is not preserved.
			for( int n = 0; n < forces.Count; )
			{
				float duration = forces[ n ].duration;

				Vec3 vector = forces[ n ].vector;
				// A force whose remaining duration is shorter than the step is scaled down to that
				// fraction of the step. Example: duration 0.01, delta 0.02 gives vector * 0.5.
				// Duration 0 means a single full-strength application.
				if( duration != 0 && duration < delta )
					vector *= duration * ( 1.0f / delta );

				Vec3 pos = forces[ n ].position;
				ApplyForce( forces[ n ].type, ref vector, ref pos );

				// A zero or short duration becomes non-positive here, so such a force is applied
				// exactly once and then dropped.
				duration -= delta;
				if( duration <= 0 )
				{
					//remove
					forces[ n ] = forces[ forces.Count - 1 ];
					forces.RemoveAt( forces.Count - 1 );
				}
				else
				{
					// Stores the shortened duration together with the vector as applied this step,
					// so a force scaled above carries that scaled vector into the next step.
					forces[ n ] = new Force( forces[ n ].type, duration, vector, forces[ n ].position );
					n++;
				}
			}
		}

		protected abstract void ApplyForce( ForceType type, ref Vec3 vector, ref Vec3 pos );

		protected void RecreateAttachedJoints()
		{
			// Each attached joint that is in the world is taken out and put back so it is rebuilt
			// against this body; nothing happens while the body is outside the world.
			if( !pushedToWorld )
				return;
			if( joints != null )
				foreach( Joint joint in joints )
					if( joint.PushedToWorld )
					{
						joint.PushedToWorld = false;
						joint.PushedToWorld = true;
					}
		}

		public virtual void ClearForces()
		{
			if( forces != null )
				forces.Clear();
		}

		[Browsable( false )]
		public List<Joint> Joints
		{
			get { return joints; }
		}

		/// <summary>
		/// Represents a method for contact creating.
		/// </summary>
		/// <param name="collisionEvent">The <see cref="CollisionEvent"/> instance containing the event data.</param>
		public delegate void CollisionDelegate( ref CollisionEvent collisionEvent );

		/// <summary>
		/// Occurs when collision with other body.
		/// </summary>
		public event CollisionDelegate Collision
		{
			[MethodImpl( MethodImplOptions.Synchronized )]
			add { collision += value; }
			[MethodImpl( MethodImplOptions.Synchronized )]
			remove { collision -= value; }
		}

		/// <summary>
		/// Callers are expected to check IsCollisionEventSpecified first, as the delegate is
		/// invoked without a null check.
		/// </summary>
		internal void RaiseCollisionEvent( ref CollisionEvent collisionEvent )
		{
			collision( ref collisionEvent );
		}

		internal bool IsCollisionEventSpecified()
		{
			return collision != null;
		}

		protected internal virtual void OnShapeSetContactGroup( Shape shape )
		{ }

		internal void ResetMass()
		{
			mass = -1;
		}

		/// <summary>
		/// One shared empty array is returned while no force list exists, so reading Forces does
		/// not allocate a list.
		/// </summary>
		static Force[] emptyForces = new Force[ 0 ];

		[Browsable( false )]
		public IEnumerable<Force> Forces
		{
			get
			{
				if( forces == null )
					return emptyForces;
				return forces;
			}
		}

		public struct Force
		{
			internal ForceType type;
			internal float duration;
			internal Vec3 vector;
			internal Vec3 position;

			internal Force( ForceType type, float duration, Vec3 vector, Vec3 position )
			{
				this.type = type;
				this.duration = duration;
				this.vector = vector;
				this.position = position;
			}

			public ForceType Type
			{
				get { return type; }
			}

			public float Duration
			{
				get { return duration; }
			}

			public Vec3 Vector
			{
				get { return vector; }
			}

			public Vec3 Position
			{
				get { return position; }
			}
		}

		/// <summary>
		/// Gets an internal values for advanced users only.
		/// </summary>
		/// <param name="amount">The amount value to lerp.</param>
		/// <param name="pos">Contains the result position.</param>
		/// <param name="rot">Contains the result orientation.</param>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void _GetInterpolatedTransform( float amount, out Vec3 pos, out Quat rot )
		{
			// amount 0 gives the old transform and 1 the current one.
			Vec3.Lerp( ref oldPosition, ref position, amount, out pos );
			Quat.Slerp( ref oldRotation, ref rotation, amount, out rot );
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false )]
		public bool _TransformHasChangedByLibrary
		{
			// Set when the physics library moves the body in UpdateDataFromLibrary; it is never
			// cleared here, so clearing it after reading is left to the caller.
			get { return transformIsDirty; }
			set { transformIsDirty = value; }
		}

		/// <summary>
		/// Determines whether the body is affected by the gravity.
		/// </summary>
		[DefaultValue( true )]
		[Category( "_General" )]
		public bool EnableGravity
		{
			get { return enableGravity; }
			set
			{
				if( enableGravity == value )
					return;

				enableGravity = value;

				OnSetEnableGravity();
			}
		}

		protected abstract void OnSetEnableGravity();

		public virtual object CallCustomMethod( string message, object param )
		{
			return null;
		}

		public void _AddMotorInternal( Motor motor )
		{
			if( motors == null )
				motors = new List<Motor>();
			motors.Add( motor );
		}

		public void _RemoveMotorInternal( Motor motor )
		{
			// Assumes a motor was added first; motors is still null before the first
			// _AddMotorInternal.
			motors.Remove( motor );
		}

		#region Shapes
		internal static ArrayAllocator<Shape> shapesAllocator =
			new ArrayAllocator<Shape>( 16, true, 4 );
		/// <summary>
		/// Starts as the allocator's shared zero-length array, so a body with no shapes has an
		/// empty array, never null.
		/// </summary>
		internal Shape[] shapes = shapesAllocator.ZeroArray;
		#endregion

		#region PhysX WheelShape Methods
		protected internal virtual void OnPhysXWheelShapeUpdateDynamicParameters( PhysXWheelShape shape )
		{ }

		protected internal virtual bool OnPhysXWheelShapeGetContactInfo( PhysXWheelShape shape, out PhysXWheelShape.ContactInfo contactInfo )
		{
			contactInfo = new PhysXWheelShape.ContactInfo();
			return false;
		}

		protected internal virtual float OnPhysXWheelShapeGetAxleSpeed( PhysXWheelShape shape )
		{
			return 0;
		}

		protected internal virtual void OnPhysXWheelShapeSetAxleSpeed( PhysXWheelShape shape, float value )
		{ }
		#endregion

		public Shape GetShape( string name )
		{
			foreach( Shape shape in shapes )
				if( shape.Name == name )
					return shape;
			return null;
		}
	}
}
