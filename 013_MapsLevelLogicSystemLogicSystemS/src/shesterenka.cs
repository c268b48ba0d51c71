/*
 * Handles the collection of one gear from the shared list of eight. Each click marks the owner
 * collected, refreshes the note and advances progress. When the collected count reaches its
 * target, the "Shesterenki.png" inventory item is added, which Pila2 then takes at its Status 1.
 * Easy mode lowers the target to half the list and collects the remaining gears automatically.
 */
using System;
using Engine;
using Engine.MathEx;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using GameEntities;
using Engine.Renderer;
using Engine.MapSystem;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	//Scripted model of HOCollected
	public class shesterenka : LogicEntityObject
	{
		public shesterenka( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			this.__ownerEntity = ownerEntity;
			ownerEntity.Click += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance != null )
					this.Click();
			};
			ownerEntity.PostCreated += delegate( Entity __entity, bool loaded )
			{
				if( LogicSystemManager.Instance != null )
					this.PostCreated( loaded );
			};
		}

		//general properties
		HOCollected __ownerEntity;
		public HOCollected Owner
		{
			get { return __ownerEntity; }
		}


		public void Click()
		{
			string[] GearObjects = new string[] { "l6_Shesterenka-01_0",
						"l6_Shesterenka-02_0",
						"l6_Shesterenka-03_0",
						"l6_Shesterenka-04_0",
						"l6_Shesterenka-05_0",
						"l6_Shesterenka-06_0",
						"l6_Shesterenka-07_0",
						"l6_Shesterenka-08_0" };

			// The easy-mode branch runs without checking Owner.Enabled, while the normal branch
			// requires it.
			if( GameMap.Instance.EasyMode )
			{
				Owner.ObjectCollected();

				util.AddSmallNoteEasyMode( "a11", "saw_gear", GearObjects );
				util.StepProgress();

				// With eight names: Math.Ceiling(8 / 2f) gives 4, so the fourth gear collected
				// completes the set; an odd count such as 7 would give 4.
				int neededNumber = (int) Math.Ceiling( (float) GearObjects.Length / 2 );
				// The equality test fires once, at the click that reaches the target, rather than
				// on every later click.
				if( util.CollectedItemsCount( GearObjects ) == neededNumber )
				{
					// The leftover gears are collected and disabled so they can no longer be
					// clicked after the item is granted.
					util.CollectRestObjects( GearObjects, true );
					util.ObjectsDisable( GearObjects );

					util.RemoveNotes( "a1" );

					GameMap.Instance.AddScreenMessage( "inv_add:Shesterenki.png, 22, 635" );
					util.AvatarHelp( "place_gears" );
				}
			}
			else
			{
				if( Owner.Enabled )
				{
					Owner.ObjectCollected();

					util.AddSmallNote( "a11", "saw_gear", GearObjects );
					util.StepProgress();

					// In normal mode all eight have to be collected; 8 == 8 triggers the same item
					// grant as easy mode, without the auto-collect.
					if( util.CollectedItemsCount( GearObjects ) == GearObjects.Length )
					{
						util.RemoveNotes( "a1" );

						GameMap.Instance.AddScreenMessage( "inv_add:Shesterenki.png, 22, 635" );
						util.AvatarHelp( "place_gears" );
					}
				}
			}
		}

		public void PostCreated( bool loaded )
		{
			if( EntitySystemWorld.Instance.SerializationMode == SerializationModes.World )
			{
				if( util.GlobalHelpIndex < Owner.HelpIndex )
					util.GlobalHelpIndex = Owner.HelpIndex;
			}
		}
	}
}
