// Stand-in for the engine's physics driver: the one PhysicsWorld subclass that PhysicsWorld.Init
// loads from this assembly. A plain simulation: forces and gravity change the velocities of the
// bodies in the world, velocities move them, and shapes whose bounds overlap are reported as
// contacts. There is no contact response and joints don't hold their bodies together.
using System;
using System.Collections.Generic;
using Engine.MathEx;
using Engine.PhysicsSystem;

namespace PhysicsDriver
{
	sealed class SimplePhysicsWorld : PhysicsWorld
	{
		/// <summary>
		/// Contacts here come only from overlapping axis-aligned bounds, with the normal taken
		/// between the two bounds' centres and the smallest overlap used as the depth. A physics
		/// library computes contacts from the shapes' real geometry.
		/// </summary>
		internal readonly List<SimpleBody> worldBodies = new List<SimpleBody>();
		internal readonly List<SimpleRotationAxis> drivenAxes = new List<SimpleRotationAxis>();

		SimplePhysicsWorld()
		{
		}

		internal static new SimplePhysicsWorld Instance
		{
			get { return (SimplePhysicsWorld)PhysicsWorld.Instance; }
		}

		public override string DriverName
		{
			get { return "Simple"; }
		}

		protected override bool OnInitLibrary( bool allowHardwareAcceleration, bool editor )
		{
			return true;
		}

		protected override void OnShutdownLibrary()
		{
			worldBodies.Clear();
		}

		protected override void OnSetGravity()
		{
		}

		public override Body CreateBody()
		{
			return new SimpleBody();
		}

		public override bool IsCustomShapeRealized( Shape.Type shapeType )
		{
			return false;
		}

		public override bool IsCustomJointRealized( Joint.Type jointType )
		{
			return false;
		}

		protected override Shape OnCreateCustomShape( Shape.Type shapeType, Body body )
		{
			return null;
		}

		public override HingeJoint CreateHingeJoint( Body body1, Body body2 )
		{
			return new SimpleHingeJoint( body1, body2 );
		}

		public override UniversalJoint CreateUniversalJoint( Body body1, Body body2 )
		{
			return new SimpleUniversalJoint( body1, body2 );
		}

		public override Hinge2Joint CreateHinge2Joint( Body body1, Body body2 )
		{
			return new SimpleHinge2Joint( body1, body2 );
		}

		public override BallJoint CreateBallJoint( Body body1, Body body2 )
		{
			return new SimpleBallJoint( body1, body2 );
		}

		public override SliderJoint CreateSliderJoint( Body body1, Body body2 )
		{
			return new SimpleSliderJoint( body1, body2 );
		}

		public override FixedJoint CreateFixedJoint( Body body1, Body body2 )
		{
			return new SimpleFixedJoint( body1, body2 );
		}

		public override Joint CreateCustomJoint( Joint.Type jointType, Body body1, Body body2 )
		{
			return null;
		}

		protected override void OnLibrarySimulationStep()
		{
			float delta = StepSize;

			foreach( SimpleRotationAxis axis in drivenAxes )
				axis.ApplyDesiredVelocity();

			foreach( SimpleBody body in worldBodies.ToArray() )
				body.Step( delta, Gravity );

			if( EnableCollisionEvents )
				FindContacts();
		}

		void FindContacts()
		{
			for( int n1 = 0; n1 < worldBodies.Count; n1++ )
			{
				for( int n2 = n1 + 1; n2 < worldBodies.Count; n2++ )
				{
					Body body1 = worldBodies[ n1 ];
					Body body2 = worldBodies[ n2 ];
					if( body1.Static && body2.Static )
						continue;
					if( !_IsBodyCollisionEventHandled( body1 ) && !_IsBodyCollisionEventHandled( body2 ) )
						continue;

					foreach( Shape shape1 in body1.Shapes )
					{
						foreach( Shape shape2 in body2.Shapes )
						{
							if( !shape1.IsContactableWithShape( shape2 ) )
								continue;
							Bounds b1 = shape1.GetGlobalBounds();
							Bounds b2 = shape2.GetGlobalBounds();
							Vec3 min = new Vec3( Math.Max( b1.Minimum.X, b2.Minimum.X ),
								Math.Max( b1.Minimum.Y, b2.Minimum.Y ), Math.Max( b1.Minimum.Z, b2.Minimum.Z ) );
							Vec3 max = new Vec3( Math.Min( b1.Maximum.X, b2.Maximum.X ),
								Math.Min( b1.Maximum.Y, b2.Maximum.Y ), Math.Min( b1.Maximum.Z, b2.Maximum.Z ) );
							Vec3 overlap = max - min;
							if( overlap.X < 0 || overlap.Y < 0 || overlap.Z < 0 )
								continue;

							Vec3 position = ( min + max ) * .5f;
							Vec3 normal = ( b2.GetCenter() - b1.GetCenter() ).GetNormalize();
							float depth = Math.Min( overlap.X, Math.Min( overlap.Y, overlap.Z ) );
							_AddCollisionEvent( shape1, shape2, ref position, ref normal, depth );
						}
					}
				}
			}
		}

		public override RayCastResult RayCast( Ray ray, int contactGroup )
		{
			RayCastResult[] results = RayCastPiercing( ray, contactGroup );
			return results.Length != 0 ? results[ 0 ] : new RayCastResult();
		}

		/// <summary>The shapes whose bounds the ray crosses, nearest first.</summary>
		public override RayCastResult[] RayCastPiercing( Ray ray, int contactGroup )
		{
			List<RayCastResult> results = new List<RayCastResult>();
			foreach( SimpleBody body in worldBodies )
			{
				foreach( Shape shape in body.Shapes )
				{
					if( !IsContactGroupsContactable( contactGroup, shape.ContactGroup ) )
						continue;
					float scale;
					// Hits are tested against each shape's axis-aligned global bounds rather than
					// its geometry, and the normal given is the reversed ray direction. A physics
					// library's ray cast tests the shape itself and reports the surface normal at
					// the hit.
					if( shape.GetGlobalBounds().RayIntersection( ray, out scale ) )
					{
						results.Add( new RayCastResult( shape, ray.GetPointOnRay( scale ), -ray.Direction.GetNormalize(),
							scale * ray.Direction.Length() ) );
					}
				}
			}
			results.Sort( ( a, b ) => a.Distance.CompareTo( b.Distance ) );
			return results.ToArray();
		}

		public override Body[] VolumeCast( Bounds bounds, int contactGroup )
		{
			List<Body> result = new List<Body>();
			foreach( SimpleBody body in worldBodies )
			{
				foreach( Shape shape in body.Shapes )
				{
					if( IsContactGroupsContactable( contactGroup, shape.ContactGroup ) &&
						shape.GetGlobalBounds().IsIntersectsBounds( bounds ) )
					{
						result.Add( body );
						break;
					}
				}
			}
			return result.ToArray();
		}

		public override Body[] VolumeCast( Box box, int contactGroup )
		{
			return VolumeCast( box.ToBounds(), contactGroup );
		}

		public override Body[] VolumeCast( Sphere sphere, int contactGroup )
		{
			Vec3 r = new Vec3( sphere.Radius, sphere.Radius, sphere.Radius );
			return VolumeCast( new Bounds( sphere.Origin - r, sphere.Origin + r ), contactGroup );
		}

		public override Body[] VolumeCast( Capsule capsule, int contactGroup )
		{
			Vec3 r = new Vec3( capsule.Radius, capsule.Radius, capsule.Radius );
			Bounds bounds = new Bounds( capsule.Point1 - r, capsule.Point1 + r );
			bounds.Add( capsule.Point2 - r );
			bounds.Add( capsule.Point2 + r );
			return VolumeCast( bounds, contactGroup );
		}
	}
}
