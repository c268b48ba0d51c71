/*
 * Tests the physics system in a new world for every test: the constructor starts PhysicsWorld with
 * the driver dll, and Dispose shuts it down. Step advances the simulation by a whole number of
 * fixed steps, and CreateSphereBody builds the one-shape bodies most tests use. Each test builds
 * bodies, joints or motors, puts them in the world, simulates, and checks velocities, positions,
 * masses, contact events or loaded model data.
 */
using System;
using System.IO;
using Engine.FileSystem;
using Engine.MathEx;
using Engine.PhysicsSystem;
using Engine.Utils;
using Xunit;

namespace Tests.Physics
{
	/// <summary>Each test runs in a physics world started with the driver and Data/Definitions/PhysicsSystem.config.</summary>
	public class PhysicsTests : IDisposable
	{
		public PhysicsTests()
		{
			Assert.True( PhysicsWorld.Init( "PhysicsSystem.Driver.dll", false, false ) );
		}

		public void Dispose()
		{
			PhysicsWorld.Shutdown();
		}

		static PhysicsWorld World
		{
			get { return PhysicsWorld.Instance; }
		}

		/// <summary>
		/// The radius and the position are set before PushedToWorld puts the body in the
		/// simulation.
		/// </summary>
		static Body CreateSphereBody( Vec3 position, float radius )
		{
			Body body = World.CreateBody();
			body.CreateSphereShape().Radius = radius;
			body.Position = position;
			body.PushedToWorld = true;
			return body;
		}

		static void Step( int steps )
		{
			// Asks for the given number of steps plus half a step: for 1 step at 1/90 s that is
			// 1.5/90 s. The tests count on exactly that many whole steps.
			World.Simulate( World.StepSize * steps + World.StepSize * .5f );
		}

		[Fact]
		public void WorldStartsWithTheConfigAndShutsDown()
		{
			Assert.Equal( "Simple", World.DriverName );
			// The 1/90 s step comes from the config, and the force and position numbers in later
			// tests rely on it.
			Assert.Equal( 1.0f / 90, World.StepSize, 5 );
			Assert.NotNull( World.GetMaterialDataByName( "Default" ) );
			Assert.Equal( .5f, World.GetMaterialDataByName( "Default" ).DefaultStaticFriction );

			// Init must succeed again after Shutdown, because Dispose shuts this second world
			// down.
			PhysicsWorld.Shutdown();
			Assert.Null( PhysicsWorld.Instance );
			Assert.True( PhysicsWorld.Init( "PhysicsSystem.Driver.dll", false, false ) );
		}

		[Fact]
		public void BodyMassForcesAndStaticToggle()
		{
			Body body = World.CreateBody();
			BoxShape box = body.CreateBoxShape();
			box.Dimensions = new Vec3( 2, 1, 1 );
			box.Density = 3;
			body.CreateSphereShape().Radius = 1;
			// The box gives 2·1·1·3 = 6. The radius-1 sphere adds 4/3·π·0.5, which makes its
			// density 0.5.
			Assert.Equal( 2 * 3 + MathFunctions.PI * 4 / 3 * .5f, body.Mass, 3 );
			body.DestroyShape( body.Shapes[ 1 ] );
			Assert.Equal( 6, body.Mass, 3 );
			body.EnableGravity = false;
			body.LinearDamping = 0;
			body.PushedToWorld = true;
			body.LinearVelocity = new Vec3( 5, 0, 0 );

			// A static body has mass 0 and takes no force, and its velocity of 5 drops to zero.
			body.Static = true;
			Assert.Equal( 0, body.Mass );
			body.AddForce( ForceType.Global, 0, new Vec3( 100, 0, 0 ), Vec3.Zero );
			Step( 1 );
			Assert.Equal( Vec3.Zero, body.LinearVelocity );

			body.Static = false;
			// A force of mass·90 over one 1/90 s step gives Δv = 90 · 1/90 = 1.
			body.AddForce( ForceType.Global, 0, new Vec3( body.Mass * 90, 0, 0 ), Vec3.Zero );
			Step( 1 );
			Assert.Equal( 1, body.LinearVelocity.X, 3 );
			Step( 9 );
			// The expected X is 11/90 ≈ 0.1222, compared to three decimal places.
			Assert.Equal( 10 / 90f + 1 / 90f, body.Position.X, 3 );
			body.Dispose();
		}

		[Fact]
		public void EachJointTypeJoinsTwoBodiesAndABreakLimitBreaksIt()
		{
			foreach( Joint.Type type in new[] { Joint.Type.Hinge, Joint.Type.Universal, Joint.Type.Hinge2,
				Joint.Type.Ball, Joint.Type.Slider, Joint.Type.Fixed } )
			{
				Body body1 = CreateSphereBody( Vec3.Zero, 1 );
				Body body2 = CreateSphereBody( new Vec3( 3, 0, 0 ), 1 );
				Joint joint = World.CreateJointByType( type, body1, body2 );
				Assert.Equal( type, joint.JointType );
				joint.PushedToWorld = true;
				// With BreakMaxForce at 50, a force of 10 leaves the joint whole, while 100 breaks
				// it and raises Break.
				joint.BreakMaxForce = 50;
				bool broke = false;
				joint.Break += j => broke = true;

				body2.AddForce( ForceType.Global, 0, new Vec3( 10, 0, 0 ), Vec3.Zero );
				Step( 1 );
				Assert.False( joint.Broken );
				body2.AddForce( ForceType.Global, 0, new Vec3( 100, 0, 0 ), Vec3.Zero );
				Step( 1 );
				Assert.True( joint.Broken && broke, type.ToString() );

				body1.Dispose();
				body2.Dispose();
				// After both bodies are disposed, body1's Joints may be null or empty.
				Assert.True( body1.Joints == null || body1.Joints.Count == 0 );
			}
		}

		[Fact]
		public void BallJointsThirdAxisIsCrossOfTheOtherTwo()
		{
			Body body1 = CreateSphereBody( Vec3.Zero, 1 );
			Body body2 = CreateSphereBody( new Vec3( 3, 0, 0 ), 1 );
			BallJoint ball = World.CreateBallJoint( body1, body2 );
			ball.Axis1.Direction = new Vec3( 0, 1, 0 );
			ball.Axis2.Direction = new Vec3( 0, 0, 1 );
			// Axis3 is Axis1 × Axis2: (0,1,0) × (0,0,1) = (1,0,0).
			Assert.Equal( new Vec3( 1, 0, 0 ), ball.Axis3.Direction );
			body1.Dispose();
			body2.Dispose();
		}

		[Fact]
		public void AttractorLeavesTwoBodiesAtOnePlaceAtRest()
		{
			Body body1 = CreateSphereBody( Vec3.Zero, 1 );
			Body body2 = CreateSphereBody( Vec3.Zero, 1 );
			body1.EnableGravity = false;
			body2.EnableGravity = false;
			// Both bodies share one centre and gravity is off, so one step leaves body1 at rest.
			AttractorMotor attractor = World.CreateAttractorMotor( body1, body2 );
			attractor.Strength = 1;
			attractor.PushedToWorld = true;
			Step( 1 );
			Assert.Equal( Vec3.Zero, body1.LinearVelocity );
			attractor.Dispose();
			body1.Dispose();
			body2.Dispose();
		}

		[Fact]
		public void ServoSettlesOnItsAngleAndGearedMotorOnThrottleTimesMaxVelocity()
		{
			Body body1 = CreateSphereBody( Vec3.Zero, 1 );
			body1.Static = true;
			Body body2 = CreateSphereBody( new Vec3( 3, 0, 0 ), 1 );
			body2.EnableGravity = false;
			HingeJoint hinge = World.CreateHingeJoint( body1, body2 );
			hinge.Axis.Direction = new Vec3( 0, 0, 1 );
			hinge.PushedToWorld = true;

			ServoMotor servo = World.CreateServoMotor( hinge, hinge.Axis );
			servo.DesiredAngle = new Degree( 90 ).InRadians();
			servo.ODE_VelocityMultiplier = 5;
			servo.PushedToWorld = true;
			// 180 steps, two seconds, for the hinge to settle at 90° to two decimals.
			Step( 180 );
			Assert.Equal( new Degree( 90 ).InRadians(), (float)hinge.Axis.Angle, 2 );
			servo.Enabled = false;
			servo.Dispose();
			// The spin the servo left is cleared, so the geared motor starts from rest.
			body2.AngularVelocity = Vec3.Zero;

			GearedMotor geared = World.CreateGearedMotor( hinge, hinge.Axis );
			geared.MaxTorque = 10;
			geared.MaxVelocity = new Radian( 2 );
			geared.Throttle = .5f;
			geared.PushedToWorld = true;
			Step( 1 );
			Assert.True( (float)hinge.Axis.Velocity > 0, hinge.Axis.Velocity.ToString() );
			Step( 90 );
			// Throttle 0.5 times MaxVelocity 2 rad/s makes 1 rad/s, reached after 90 more steps.
			Assert.Equal( 1, (float)hinge.Axis.Velocity, 1 );
			geared.Dispose();
			body1.Dispose();
			body2.Dispose();
		}

		[Fact]
		public void ModelFileIsLoadedCachedSavedAndLoadedAgainWithItsContactGroups()
		{
			// A new Guid in the name keeps test runs from sharing a file in the resource
			// directory.
			string fileName = "test_model_" + Guid.NewGuid().ToString( "N" ) + ".physics";
			string path = Path.Combine( VirtualFileSystem.ResourceDirectoryPath, fileName );
			File.WriteAllText( path,
				"physicsModel\n{\n" +
				"\tbody wheel\n\t{\n\t\tposition = \"1 2 3\"\n" +
				"\t\tshape\n\t\t{\n\t\t\ttype = box\n\t\t\tdimensions = \"1 2 3\"\n\t\t\tcontactGroup = collision\n\t\t}\n\t}\n" +
				"\tbody frame\n\t{\n\t\tshape\n\t\t{\n\t\t\ttype = sphere\n\t\t\tcontactGroup = noContact\n\t\t}\n\t}\n" +
				"\tjoint axle\n\t{\n\t\ttype = hinge\n\t\tbody1 = frame\n\t\tbody2 = wheel\n\t}\n" +
				"\tmotor drive\n\t{\n\t\ttype = servo\n\t\tjoint = axle\n\t\tjointAxis = 1\n\t}\n}\n" );
			try
			{
				PhysicsModel model = World.LoadPhysicsModel( fileName );
				Body wheel = model.GetBody( "wheel" );
				Assert.Equal( new Vec3( 1, 2, 3 ), wheel.Position );
				// contactGroup collision loads as group 1, and the noContact shape has Contact
				// off.
				Assert.Equal( 1, wheel.Shapes[ 0 ].ContactGroup );
				Assert.False( model.GetBody( "frame" ).Shapes[ 0 ].Contact );
				Assert.NotNull( model.GetJoint( "axle" ) );
				Assert.IsType<ServoMotor>( model.GetMotor( "drive" ) );

				File.Delete( path );
				// With the file gone, loading by the upper-case name still returns a model, from
				// the cache.
				PhysicsModel cached = World.LoadPhysicsModel( fileName.ToUpper() );
				Assert.NotNull( cached );

				TextBlock saved = new TextBlock();
				model.Save( saved );
				File.WriteAllText( path, saved.DumpToString() );
				// The saved text is written back and the cached declaration dropped, so the next
				// load reads the file.
				World.DestroyCachedPhysicsModelDeclaration( fileName );
				PhysicsModel again = World.LoadPhysicsModel( fileName );
				Assert.Equal( "collision", World.GetContactGroupName( again.GetBody( "wheel" ).Shapes[ 0 ].ContactGroup ) );
				Assert.Equal( new Vec3( 1, 2, 3 ), ( (BoxShape)again.GetBody( "wheel" ).Shapes[ 0 ] ).Dimensions );

				File.Delete( path );
				World.DestroyCachedPhysicsModelDeclaration( fileName );
				// With neither the file nor a cached declaration, the load returns null.
				Assert.Null( World.LoadPhysicsModel( fileName ) );
				model.Dispose();
				cached.Dispose();
				again.Dispose();
			}
			finally
			{
				// File.Delete does nothing for a missing file, so this covers every way out of the
				// try.
				File.Delete( path );
			}
		}

		[Fact]
		public void ContactGroupsTouchAsSetUp()
		{
			// Names match regardless of case: "Collision" here and "collision" elsewhere find
			// group 1.
			int collision = World.GetContactGroupByName( "Collision" );
			int dynamic = World.GetContactGroupByName( "dynamic" );
			int noContact = World.GetContactGroupByName( "noContact" );
			int castOnlyCollision = World.GetContactGroupByName( "castOnlyCollision" );
			Assert.Equal( new[] { 1, 2, 3, 4 }, new[] { collision, dynamic, noContact, castOnlyCollision } );
			Assert.Equal( dynamic, World.DefaultDynamicContactGroup );
			Assert.Equal( noContact, World.NoContactGroup );

			Assert.True( World.IsContactGroupsContactable( dynamic, dynamic ) );
			Assert.True( World.IsContactGroupsContactable( collision, dynamic ) );
			Assert.True( World.IsContactGroupsContactable( castOnlyCollision, collision ) );
			// Two collision shapes never touch, and castOnlyCollision touches collision but not
			// dynamic.
			Assert.False( World.IsContactGroupsContactable( collision, collision ) );
			Assert.False( World.IsContactGroupsContactable( noContact, dynamic ) );
			Assert.False( World.IsContactGroupsContactable( castOnlyCollision, dynamic ) );
		}

		[Fact]
		public void ContactReachesTheCollisionSubscribersOfBothBodies()
		{
			Body ground = CreateSphereBody( Vec3.Zero, 1 );
			ground.Static = true;
			// The centres are 1.5 apart and the radii 1 each, so the spheres overlap by 0.5. far,
			// 10 away, must touch nothing.
			Body ball = CreateSphereBody( new Vec3( 0, 0, 1.5f ), 1 );
			Body far = CreateSphereBody( new Vec3( 10, 0, 0 ), 1 );
			Body other = null;
			int groundHits = 0;
			ball.Collision += delegate( ref CollisionEvent e ) { other = e.OtherShape.Body; };
			ground.Collision += delegate( ref CollisionEvent e ) { groundHits++; };
			far.Collision += delegate( ref CollisionEvent e ) { Assert.True( false, "no contact" ); };

			Step( 1 );
			Assert.Same( ground, other );
			Assert.Equal( 1, groundHits );

			// With the ball in NoContactGroup and the ground in collision, the next step must
			// report no contact to the ball.
			ball.Shapes[ 0 ].ContactGroup = World.NoContactGroup;
			ground.Shapes[ 0 ].ContactGroup = World.GetContactGroupByName( "collision" );
			other = null;
			Step( 1 );
			Assert.Null( other );
			ground.Dispose();
			ball.Dispose();
			far.Dispose();
		}
	}
}
