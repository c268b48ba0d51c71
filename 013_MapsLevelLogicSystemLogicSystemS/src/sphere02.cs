/*
 * Runs an HOCollected sphere through three Status stages. The first click plays a line and hides
 * its question mark. While at Status 1, a click answers according to the status of "l6_Pila2_0".
 * At Status 2 a click hides and disables the sphere and reveals "l6_Straus_0", the object driven
 * by straus.
 */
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
	public class sphere02 : LogicEntityObject
	{
		public sphere02( HOCollected ownerEntity )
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
			if( Owner.Enabled )
			{
				if( Owner.Status == 0 )
				{
					util.Say( "sphere02a_me" );

					util.VisibleQuestionMark( Owner.Name, false );
					Owner.Status = 1;
				}
				else if( Owner.Status == 1 )
				{
					// Pila2 Status 3 gives one line and Status 0 gives an NPC line; any other
					// Pila2 status leaves the click silent.
					if( util.ObjectGetStatus( "l6_Pila2_0" ) == 3 )
						util.Say( "pila02b_me" );
					else if( util.ObjectGetStatus( "l6_Pila2_0" ) == 0 )
						util.SayNPC( "egg", "sphere02a" );
				}
				else if( Owner.Status == 2 )
				{
					// Hiding and disabling the sphere makes this handoff run once, since later
					// clicks fail the Enabled check.
					Owner.Visible = false;
					Owner.Enabled = false;
					util.ObjectEnable( "l6_Straus_0" );
					util.ObjectShow( "l6_Straus_0" );
					util.VisibleQuestionMark( "l6_Straus_0", false );
					util.Say( "straus1_me" );

					util.StepProgress();
					util.Exec( "Skip hide" );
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
			else
			{
				// Outside World serialization the sphere restarts at Status 0.
				Owner.Status = 0;
			}
		}
	}
}
