/*
 * Script classes for one level's puzzle chain, each bound to a map entity that it receives in its
 * constructor. Each constructor hooks the owner's engine events (click, tick, region enter/leave,
 * post-create, render, action) to its own methods, and forwards an event only while
 * LogicSystemManager.Instance is non-null. Progress is shared through static util helpers (notes,
 * progress steps, avatar hints, named-object enable/hide/detach) and through text commands to
 * GameMap such as "inv_add:" and "inv_remove:". The chain runs from the sheep catapult mechanism
 * to the bucket, then through the fly boat's three stages, and then through the dog-house items
 * from bones to map, shovel, ground and compass. The stages are ordered by each entity's Enabled
 * and Status flags and by which inventory image is on the cursor.
 */
using System;
using System.Collections.Generic;
using Engine;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.Renderer;
using Engine.PhysicsSystem;
using Engine.EntitySystem.LogicSystem;
using GameEntities;

#region Namespace

using Maps_Level__LogicSystem_LogicSystemScripts;

#endregion

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	#region NamespaceComment
	// Namespaces:
	// Maps_Level__LogicSystem_LogicSystemScripts
	//   Classes:
	//     Sheep_Region
	//     vedro
	//     key
	//     flyBoat
	//     mechanizm
	//     sheep
	//     budka_int
	//     bones
	//     karta
	//     lopatka
	//     ground
	#endregion

	/// <summary>
	/// Defines a script class for mapp region on RegionSheep.
	/// </summary>
	public class Sheep_Region : LogicEntityObject
	{
		Region __ownerEntity;
		public Sheep_Region(Region ownerEntity)
			: base(ownerEntity)
		{
			__ownerEntity = ownerEntity;

			// Events raised while no logic manager exists are dropped rather than forwarded, and
			// the same guard is repeated in every constructor below.
			ownerEntity.ObjectIn += delegate( Entity __entity, MapObject obj )
			{
				if( LogicSystemManager.Instance != null )
					ObjectIn( obj );
			};
			ownerEntity.ObjectOut += delegate( Entity __entity, MapObject obj )
			{
				if( LogicSystemManager.Instance != null )
					ObjectOut( obj );
			};
		}

		/// <summary>
		/// Hides the base Owner with the typed Region passed to the constructor, so the handlers
		/// can use region members without casting.
		/// </summary>
		public new Region Owner
		{
			get { return __ownerEntity; }
		}

		/// <summary>
		/// Only HOSheep objects react, and entering sets both flags, so a sheep inside the region
		/// counts as collected.
		/// </summary>
		public void ObjectIn( MapObject obj )
		{
			HOSheep sheep = obj as HOSheep;
			if (sheep != null)
			{
				sheep.SheepOnIsland = true;
				sheep.Collected = true;
			}
		}

		/// <summary>
		/// Leaving clears both flags, so a sheep that gets back out of the region stops counting as
		/// collected.
		/// </summary>
		public void ObjectOut( MapObject obj )
		{
			HOSheep sheep = obj as HOSheep;
			if (sheep != null)
			{
				sheep.SheepOnIsland = false;
				sheep.Collected = false;
			}
		}
	}

	//vedro
	public class vedro : LogicEntityObject
	{
		HOCollected __ownerEntity;
		public vedro(HOCollected ownerEntity)
			: base(ownerEntity)
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate(Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
					Click();
			};
		}

		public new HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		/// <summary>
		/// On the first enabled click the bucket is collected and noted. The all-collected check
		/// runs outside the Enabled guard, so it is evaluated on every click.
		/// </summary>
		public void Click()
		{
			string[] reqItemsOn = new string[]     { "Vedro"};
			string[] reqItemsOff = new string[]    { "FlyBoat"};
			
			if( Owner.Enabled )
			{
				Owner.ObjectCollected();
				string[] itemstring = new string[] { "Vedro"};

				util.AddSmallNote("a71", "Vedro", itemstring);

				util.StepProgress();
			}

			if( util.IsAllItemsCollected( reqItemsOn, reqItemsOff ) )
			{
				// Puts vedro.png into the inventory through a text command; the fly boat's stage-1
				// click later checks for this image on the cursor and removes it with
				// "inv_remove:vedro.png".
				GameMap.Instance.AddScreenMessage( "inv_add:vedro.png, 45, 631" );

				util.AvatarHelp( "refuel_ship" );
			}
		}
	}

	//key
	public class key : LogicEntityObject
	{
		HOCollected __ownerEntity;
		public key(HOCollected ownerEntity)
			: base(ownerEntity)
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate(Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
					Click();
			};
		}

		public new HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public void Click()
		{
			string[] reqItemsOn = new string[]     { "Key"};
			string[] reqItemsOff = new string[]    { "Sunduk"};
			
			if( Owner.Enabled )
			{
				// Unlike the bucket, which calls ObjectCollected, the key sets Collected itself
				// and then flies to the inventory.
				Owner.Collected = true;
				Owner.FlyToInvertory();

				util.AddSmallNote("a23", "Key", reqItemsOn);

				util.StepProgress();
			}

			if( util.IsAllItemsCollected( reqItemsOn, reqItemsOff ) )
			{
				GameMap.Instance.AddScreenMessage( "inv_add:key.png, 42, 707" );

				util.AvatarHelp( "open_chest2" );
			}
		}
	}

	//flyBoat
	public class flyBoat : LogicEntityObject
	{
		HOCollected __ownerEntity;
		/// <summary>
		/// Saved with the entity, so a loaded game resumes the bobbing from the same rest position
		/// and phase.
		/// </summary>
		[Engine.EntitySystem.Entity.FieldSerialize]
		public Vec3 origPos;

		[Engine.EntitySystem.Entity.FieldSerialize]
		public float offset;

		public flyBoat(HOCollected ownerEntity)
			: base(ownerEntity)
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Tick += delegate(Entity __entity)
			{
				if (LogicSystemManager.Instance != null)
					Tick();
			};
			ownerEntity.PostCreated += delegate(Entity __entity, bool loaded )
			{
				if (LogicSystemManager.Instance != null)
					PostCreated(loaded);
			};
			ownerEntity.Render += delegate(MapObject __entity, Camera camera)
			{
				if (LogicSystemManager.Instance != null)
					Render(camera);
			};
			ownerEntity.Click += delegate(Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
					Click();
			};
			ownerEntity.DoAction += delegate(Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
					DoAction();
			};
		}

		public new HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public void Tick()
		{
			// Accumulates elapsed tick time in seconds, and this drives the cosine phase below.
			offset += Entity.TickDelta;

			Vec3 MinPos = new Vec3(0, 0, -0.1f);
			Vec3 MaxPos = new Vec3(0, 0, 0.1f);
			// Maps cos into 0..1. At offset 0 lerp is 1, giving z = +0.1; at offset π (about 3.14
			// s) it is 0, giving z = -0.1. One full bob therefore takes 2π, about 6.28 s.
			float lerp = ((float)Math.Cos(offset) + 1) / 2;
			// Stored in the shared util.FlyBoatOffset so other code can read the same bob offset,
			// and then added to the saved rest position instead of accumulating onto Position.
			util.FlyBoatOffset = Vec3.Lerp(MinPos, MaxPos, lerp);
			Owner.Position = origPos + util.FlyBoatOffset;
		}

		public void PostCreated( bool loaded )
		{
			// origPos must be captured before the first Tick, because Tick overwrites Position
			// every frame from it. A load keeps the saved origPos and offset.
			if( !loaded )
			{
				origPos = Owner.Position;

				offset = 0;
			}
			
			//активируем Chest
			MapObjectAttachedMapObject ChestChild = Owner.GetAttachedObjectByAlias("Chest") as MapObjectAttachedMapObject;
			// Runs on every PostCreated, including loads, so the attached Chest is enabled again
			// whenever the boat is created or restored.
			if (ChestChild != null)
			{
				HOCollected Chest = ChestChild.MapObject as HOCollected;
				if (Chest != null)
				{
					Chest.Enabled = true;
				}
			}
			
		}

		public void Render(Camera camera)
		{
		}

		public void Click()
		{
			// The tool names that become collectable once the bag is put on the boat in stage 0.
			string[] items = new string[]
			{
				"Lypa",
				"Karandash-1",
				"Karandash-2",
				"Karandash-3",
				"Karandash-4",
				"Topor",
				"Lopata",
				"Gun",
				"Kuvalda-1",
				"Kuvalda-2",
				"Kuvalda-3",
				"Kyvshin",
			};

			// Status is a three-stage state machine: 0 waits for the bag, 1 waits for the bucket,
			// and 2 ends the game. The stages are tested from 2 down, with returns after 2 and 1,
			// so one click advances at most one stage; testing 0 first would let its Status = 1
			// fall through into stage 1 in the same click.
			if (Owner.Status == 2)//status=2
			{
				if (Owner.Enabled)
				{
					util.StepProgress();
					util.StrikeoutNotes( "d" );
					util.RemoveNotes( "d" );

					endGame();
				}

				return;
			}

			if (Owner.Status == 1)//status=1
			{
				if (Owner.Enabled)
				{
					// Stage 1 only continues when the bucket image from the vedro script is on the
					// cursor; any other click just plays a hint line.
					if (GameMap.Instance.IsCursor("vedro.png"))
					{
						util.Say("Surprise", "me_change_gears");
						string[] items2 = new string[] { "Krane", "Shesterenka-brocken1", "Shesterenka-brocken2", "Shesterenka-01", "Shesterenka-02", "Nakovalna" };
						util.EnableItemsToCollected(items2);

						GameMap.Instance.AddScreenMessage("inv_remove:vedro.png");
						
						util.StrikeoutNote("a60");
						util.RemoveNotes("a");

						// The boat is disabled and moved to stage 2, so the stage-2 branch does
						// nothing until Enabled is true again.
						Owner.Enabled = false;
						Owner.Status = 2;

						util.AvatarHelp("change_gears");
						util.StepProgress();
					}
					else
					{
						util.Say("need_gazoline");
					}
				}

				return;
			}
			
			
			if (Owner.Status == 0)//status=0
			{
				if (Owner.Enabled)
				{
					// Stage 0 needs the bag on the cursor. It reveals the attached "Meshok" mesh,
					// disables the boat, moves it to stage 1, enables the tool list and takes the
					// bag out of the inventory.
					if (GameMap.Instance.IsCursor("bag.png"))
					{
						//активируем mesh
						MapObjectAttachedMesh meshChild = Owner.GetAttachedObjectByAlias("Meshok") as MapObjectAttachedMesh;
						if (meshChild != null)
							meshChild.Visible = true;

						//меняем флаги
						Owner.Enabled = false;
						Owner.Status = 1;

						//заменяем слово BAG на инструменты List
						util.EnableItemsToCollected(items);
						util.StrikeoutNote("4onship");

						util.RemoveNotes("01");
						util.RemoveNotes("1");
						util.RemoveNotes("2");
						util.RemoveNotes("3");
						util.RemoveNotes("4");

						GameMap.Instance.AddScreenMessage("inv_remove:bag.png");

						util.Say("me_find_tools");
						util.AvatarHelp("collect_tools");
						util.StepProgress();
					}
					else
					{
						util.Say("put_bag");
					}
				}
			}
		}

		/// <summary>
		/// Enables Budka, hides every Krane piece and the Krane itself, and switches the attached
		/// Vint entity to the "vint" logic class, so Vint's behaviour changes from this point on.
		/// </summary>
		public void DoAction()
		{
			string[] items = new string[] { "Budka" };
			util.EnableItemsToCollected(items);
			util.StrikeoutNotes("b");
			util.RemoveNotes("b");

			//прячем остальные объекты krane
			util.ObjectDisable("Shesterenka-brocken1");
			util.ObjectDisable("Shesterenka-brocken2");
			util.ObjectDisable("Shesterenka-01");
			util.ObjectDisable("Shesterenka-02");
			util.ObjectDisable("Nakovalna");
			util.StepProgress();

			util.ObjectDisable("Krane");

			util.Say("find_map_and_kompas");
			
			MapObjectAttachedMapObject vintChild = Owner.GetAttachedObjectByAlias("Vint") as MapObjectAttachedMapObject;
			if (vintChild != null)
			{
				HOCollected Vint = vintChild.MapObject as HOCollected;
				if (Vint != null)
				{
					// Reached through the guarded DoAction delegate, so
					// LogicSystemManager.Instance is non-null here. If no class named "vint" is
					// found, GetByName's result is assigned as it is.
					Vint.LogicClass = LogicSystemManager.Instance.MapClassManager.GetByName( "vint" );
				}
			}

			util.AvatarHelp("dog_house");
			util.Exec("Skip hide");
		}

		/// <summary>
		/// Hides the static boat and gears, then puts "CommonFlyBoat" on the "MapCurve_Boat0" curve
		/// in a cyclic loop, facing along the path from MoveTime 0, and starts its timer.
		/// </summary>
		public void boatFly()
		{
			util.ObjectHide("FlyBoat");
			util.ObjectHide("Shesterenka-01");
			util.ObjectHide("Shesterenka-02");

			//ищем HOCollected 
			HOCollected boat = Entities.Instance.GetByName("CommonFlyBoat") as HOCollected;
			if (boat != null)
			{
				boat.doAction();
				boat.Visible = true; 
				boat.MapCurve = Entities.Instance.GetByName("MapCurve_Boat0") as MapCurve;
				boat.MoveOnPath = MoveTypes.Cyclic;
				boat.RotateOnPath = RotateTypes.FollowPathAndInterpolate;
				boat.MoveTime = 0;
				boat.AddTimer();
			}
		}

		public void loadNextLevel()
		{
			util.Exec( "LevelFinished" );
		}

		/// <summary>
		/// Runs the designer-defined "endGame" method of the "flyBoat" logic class with this object
		/// as the instance and no arguments. A missing class gives a NullReferenceException, and a
		/// method of another type fails the cast.
		/// </summary>
		public void endGame()
		{
			var cls = LogicSystemManager.Instance.MapClassManager.GetByName("flyBoat");
			var metod = (LogicDesignerMethod)cls.GetMethodByName("endGame");
			metod.Execute(this, new object[0]);
		}
	}

	//mechanizm
	public class mechanizm : LogicEntityObject
	{
		HOCollected __ownerEntity;
		public mechanizm(HOCollected ownerEntity)
			: base(ownerEntity)
		{
			__ownerEntity = ownerEntity;

			ownerEntity.DoAction += delegate(Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
					DoAction();
			};
			ownerEntity.Click += delegate(Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
					Click();
			};
		}

		public new HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		/// <summary>
		/// Each call reveals one hidden sheep mesh, in the order Sheep1, Sheep4, Sheep3, Sheep2.
		/// The first three reveals return at once, and the fourth falls through to start the motor.
		/// For example, call 4 shows Sheep2 and then runs the motor code. Later calls, with all
		/// four visible, go straight to the motor. All four aliases must exist, because the lookups
		/// are not null-checked.
		/// </summary>
		public void DoAction()
		{
			string[] equipsys = new string[]     { "Sheep_0", "Sheep_1", "Sheep_2", "Sheep_3" };
			
			//включаем овцу1
			MapObjectAttachedMesh sheepChild = Owner.GetAttachedMeshByAlias("Sheep1");
			if (sheepChild.Visible == false)
			{
				sheepChild.Visible = true;
				
				util.AddSmallNote("a51", "Sheep", equipsys);
				util.StepProgress();
				return;
			}
			else
			{
				//включаем овцу4
				sheepChild = Owner.GetAttachedMeshByAlias("Sheep4");
				if (sheepChild.Visible == false)
				{
					sheepChild.Visible = true;

					util.AddSmallNote("a51", "Sheep", equipsys);
					util.StepProgress();
					return;
				}
				else
				{
					//включаем овцу3
					sheepChild = Owner.GetAttachedMeshByAlias("Sheep3");
					if (sheepChild.Visible == false)
					{
						sheepChild.Visible = true;

						util.AddSmallNote("a51", "Sheep", equipsys);
						util.StepProgress();
						return;
					}
					else
					{
						//включаем овцу2
						sheepChild = Owner.GetAttachedMeshByAlias("Sheep2");
						if (sheepChild.Visible == false)
						{
							sheepChild.Visible = true;

							util.AddSmallNote("a51", "Sheep", equipsys);
							util.StepProgress();
						}
					}
				}
			}

			//запускаем мотор
			GearedMotor gearedmotor = Owner.PhysicsModel.GetMotor("gearedMotor1") as GearedMotor;
			if (gearedmotor != null)
			{
				gearedmotor.Throttle = 1;
				
				// The Idle animation is only set once all four sheep meshes are visible.
				if (Owner.GetAttachedMeshByAlias("Sheep1").Visible == true && Owner.GetAttachedMeshByAlias("Sheep2").Visible == true && Owner.GetAttachedMeshByAlias("Sheep3").Visible == true && Owner.GetAttachedMeshByAlias("Sheep4").Visible == true)
					Owner.SetAnimation("Idle", true);
			}

			// Disables the catapult entity "Mechanizm_0" and enables "Vedro", which hands the
			// chain over to the vedro script.
			HOCollected KatapultaSheep = Entities.Instance.GetByName("Mechanizm_0") as HOCollected;
			if (KatapultaSheep != null)
			{
				//стираем строки
				util.StrikeoutNote("a40");
				util.RemoveNotes("a5");

				util.Say("juice_ready");
				
				KatapultaSheep.Enabled = false;
				util.ObjectEnable("Vedro");

				util.AvatarHelp("take_vedro");

				util.Exec("Skip hide");
			}
		}

		public void Click()
		{
			string[] reqItemsOn = new string[]     { "Mechanizm_0"};
			string[] reqItemsOff = new string[]    { "Sheep_0", "Sheep_1", "Sheep_2", "Sheep_3" };
			
			if( Owner.Enabled )
			{
				// The mechanism needs the watermelon image on the cursor. Using it marks the
				// mechanism collected, disables it and removes the image from the inventory.
				if (GameMap.Instance.IsCursor("arbuzi.png"))
				{
					Owner.Collected = true;
					
					Owner.Enabled = false;
					GameMap.Instance.AddScreenMessage("inv_remove:arbuzi.png");
					
					util.StrikeoutNote("a20");
					util.Say("submit_sheeps");
	
					util.AvatarHelp("transfer_sheeps");
					util.Exec("Skip katapulta");

					util.StepProgress();
				
				}
				else
				{
					util.Say("put_arbuzes");
				}

			}
			
			
			util.IsAllItemsCollected(reqItemsOn, reqItemsOff);
		}
	}

	//sheep
	public class sheep : LogicEntityObject
	{
		HOSheep __ownerEntity;
		/// <summary>
		/// Holds the animation this script advances in Tick; while it is null, Tick does nothing.
		/// </summary>
		MeshObject.AnimationState currentAnimationState;
		/// <summary>
		/// Seconds since Idle started. It gates the random Jump and is reset when a Jump ends.
		/// </summary>
		float localTime;
		public sheep(HOSheep ownerEntity)
			: base(ownerEntity)
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate(Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
					Click();
			};
			ownerEntity.PostCreated += delegate(Entity __entity, bool loaded)
			{
				if (LogicSystemManager.Instance != null)
					PostCreated(loaded);
			};
			ownerEntity.Tick += delegate(Entity __entity)
			{
				if (LogicSystemManager.Instance != null)
					Tick();
			};
			ownerEntity.DoAction += delegate(Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
					DoAction();
			};
		}

		public new HOSheep Owner
		{
			get { return __ownerEntity; }
		}

		public void Click()
		{
			if (Owner.Enabled)
			{
				HOKatapulta katapulta = null;
				katapulta = (HOKatapulta)Entities.Instance.GetByName("Katapulta_0");
				// A direct cast, so an entity with this name that is not an HOKatapulta throws; a
				// missing one makes the click do nothing.
				if (katapulta == null)
					return;

				// Rewinds the current animation and drops the reference, so Tick stops advancing
				// this sheep's animation; only PostCreated sets it again.
				if (currentAnimationState != null)
				{
					currentAnimationState.TimePosition = 0;
					currentAnimationState = null;
				}

				if (katapulta != null)
				{
					// A disabled catapult in status 0 takes this sheep and moves to status 1;
					// otherwise the click is passed on to the catapult itself.
					if (!katapulta.Enabled && katapulta.Status == 0)
					{
						Owner.AttachToKatapulta();
						katapulta.Status = 1;
					}
					else
					{
						katapulta.OnClick();
					}
				}
			}
		}

		public void PostCreated(bool loaded)
		{
			currentAnimationState = util.SetAnimation(Owner.Name, "Idle", true);
			if (currentAnimationState != null)
			{
				// randomize animations

				localTime = World.Instance.Random.NextFloat() * 10;
				currentAnimationState.AddTime(localTime);
			}

			Owner.AddTimer();
		}

		public void Tick()
		{
			if (currentAnimationState != null && Owner.NoAnimation == false)
			{
				currentAnimationState.AddTime(Entity.TickDelta);
				localTime += Entity.TickDelta;

				// After 10 s in Idle, Random.Next(20) returns 1 with a 1 in 20 chance on each
				// tick, which starts a one-shot Jump.
				if (currentAnimationState.Name == "Idle" && localTime > 10 && World.Instance.Random.Next(20) == 1)
				{
					currentAnimationState = util.SetAnimation(Owner.Name, "Jump", false);
					currentAnimationState.TimePosition = 0;
				}

				// When the Jump finishes, the sheep returns to a looping Idle, and localTime
				// restarts at 0, so the next Jump needs another 10 s first.
				if (currentAnimationState.HasEnded() == true && currentAnimationState.Name == "Jump")
				{
					currentAnimationState = util.SetAnimation(Owner.Name, "Idle", true);
					currentAnimationState.TimePosition = 0;
					localTime = 0;
				}
			}
		}

		public void DoAction() 
		{
			Owner.PlaySound("HO/Sounds/hero_home_sheep_dead.ogg");
		}
	}

	//budka_int
	public class budka_int : LogicEntityObject
	{
		HOCollectedBG __ownerEntity;
		public budka_int(HOCollectedBG ownerEntity)
			: base(ownerEntity)
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Render += delegate(MapObject __entity, Camera camera)
			{
				if (LogicSystemManager.Instance != null)
					Render(camera);
			};
		}

		public new HOCollectedBG Owner
		{
			get { return __ownerEntity; }
		}

		/// <summary>
		/// For the default camera only, moves the background 3 units along the camera-to-object
		/// direction. For example, with the object at (0,10,0) and the camera at the origin, the
		/// difference (0,10,0) becomes (0,1,0) and then (0,3,0). Other cameras leave the offset
		/// unchanged.
		/// </summary>
		public void Render(Camera camera)
		{
			Vec3 obj = Owner.Position;
			Vec3 cam = camera.Position;
			Vec3 positionDiff_mirror = obj - cam;

			if ( Owner.Background != null && camera == RendererWorld.Instance.DefaultCamera )
			{
				positionDiff_mirror.Normalize();
				positionDiff_mirror *= 3;
				Owner.Background.PositionOffset = positionDiff_mirror;
			}
		}
	}

	//bones
	public class bones : LogicEntityObject
	{
		HOCollected __ownerEntity;
		public bones(HOCollected ownerEntity)
			: base(ownerEntity)
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate(Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
					Click();
			};
		}

		public new HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		/// <summary>
		/// First link of the dog-house chain: it collects the bones, replaces the "c1" notes with
		/// the Map note and detaches "Map" from Budka_int. The third argument, "karta", matches the
		/// name of the script class that handles the next click.
		/// </summary>
		public void Click()
		{
			if ( Owner.Enabled )
			{
				Owner.ObjectCollected();
				//стираем строки
				util.StrikeoutNote( "c01" );
				util.StrikeoutNote( "c10" );
				util.RemoveNotes( "c1" );
				util.AddSmallBlackNote( "c31", "Map", 1 );
				util.AddSmallNote( "c39", "\n" );

				util.DetachObject( "Budka_int", "Map", "karta" );
				
				util.AvatarHelp( "find_map" );

				util.StepProgress();
			}
		}
	}

	//karta
	public class karta : LogicEntityObject
	{
		HOCollected __ownerEntity;
		public karta(HOCollected ownerEntity)
			: base(ownerEntity)
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate(Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
					Click();
			};
		}

		public new HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		/// <summary>
		/// Strikes out the map notes, adds the Lopatka note and detaches "Lopatka" from Budka_int
		/// with "lopatka", the next script class name, as the third argument.
		/// </summary>
		public void Click()
		{
			if ( Owner.Enabled )
			{
				//стираем строки
				util.StrikeoutNote( "c31" );
				util.StrikeoutNote( "c20" );
				util.RemoveNotes( "c3" );
				util.AddSmallBlackNote( "c51", "Lopatka", 1 );
				util.AddSmallNote( "c59", "\n" );

				util.DetachObject( "Budka_int", "Lopatka", "lopatka" );

				Owner.ObjectCollected();

				util.AvatarHelp( "take_shovel" );

				util.StepProgress();
			}
		}
	}

	//lopatka
	public class lopatka : LogicEntityObject
	{
		HOCollected __ownerEntity;
		public lopatka(HOCollected ownerEntity)
			: base(ownerEntity)
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate(Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
					Click();
			};
		}

		public new HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		/// <summary>
		/// Marks the shovel collected and disabled, adds the Ground note, detaches "Ground" and
		/// puts lopatka.png into the inventory; ground checks for this image on the cursor.
		/// </summary>
		public void Click()
		{
			if ( Owner.Enabled )
			{
				//выключить лопатку
				Owner.Enabled = false;
				Owner.Collected = true;

				//стираем строки 51
				util.StrikeoutNote( "c51" );

				//добавляем строки 52
				util.AddSmallBlackNote( "c52", "Ground", 1 );

				util.DetachObject( "Budka_int", "Ground", "ground" );

				Owner.FlyToInvertory();
				GameMap.Instance.AddScreenMessage( "inv_add:lopatka.png, 48, 628" );

				util.AvatarHelp( "dig_hole" );

				util.StepProgress();
			}
		}
	}

	//ground
	public class ground : LogicEntityObject
	{
		HOCollected __ownerEntity;
		public ground(HOCollected ownerEntity)
			: base(ownerEntity)
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate(Dynamic __entity)
			{
				if (LogicSystemManager.Instance != null)
					Click();
			};
		}

		public new HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public void Click()
		{
			if ( Owner.Enabled )
			{
				// An exact string comparison of the cursor image; only the shovel added by lopatka
				// lets the ground be dug.
				if( GameMap.Instance.Cursor == "lopatka.png" )
				{
					Owner.ObjectCollected();

					util.StrikeoutNote( "c52" );

					util.AddSmallBlackNote( "c53", "Kompas", 1 );

					// Digging uses up the shovel from the inventory and detaches "Kompas" from
					// Budka_int for the next step.
					GameMap.Instance.AddScreenMessage( "inv_remove:lopatka.png" );
					util.DetachObject( "Budka_int", "Kompas", "kompas" );

					util.AvatarHelp( "take_compas" );

					util.StepProgress();
				}
				else
				{
					util.Say( "use_shovel" );
				}
			}
		}
	}
}
