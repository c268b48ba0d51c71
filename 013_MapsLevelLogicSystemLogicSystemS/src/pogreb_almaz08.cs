/*
 * Handles one collectible whose Status goes from 0 to 1 to 2. A click in Status 0 enables
 * l6d_Pila_0 and places its hint right after the owner's; this class never sets Status 1 itself. A
 * click in Status 1 collects the owner, advances progress twice and adds a note. When every name
 * in util.pogrebAlmazNames counts as collected, it also removes notes, adds the inventory item,
 * enables l6_Sunduk-verh_0 and disables l6_Dragon02.
 */
using Engine;
using Engine.Serialization;
using Engine.MathEx;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem.TreeSimple;
using Engine.Utils;
using GameEntities;
using Engine.EntitySystem.LogicSystem;
using Engine.EntitySystem.LogicSystem.GraphicEditor;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class pogreb_almaz08 : LogicEntityObject
{
	HOCollected __ownerEntity;
	
	public HOCollected Owner
	{
		get{ return __ownerEntity; }
	}

	public pogreb_almaz08( HOCollected ownerEntity ) : base( ownerEntity )
	{
		__ownerEntity = ownerEntity;
		
		ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
{

			if( LogicSystemManager.Instance != null )
				Click();
		};

		ownerEntity.PostCreated += delegate( Entity __entity, bool loaded )
{

			if( LogicSystemManager.Instance != null )
				PostCreated( loaded );
			} ;
		
	}
	

	public void Click()
	{
		if( Owner.Enabled )
		{
			if( Owner.Status == 0 )
			{
				util.Say("pogreb_8");
				HOCollected pila = util.GetObject( "l6d_Pila_0" );
				if( pila != null )
				{
					pila.Enabled = true;
					// Example: owner HelpIndex 4 gives the enabled object 5.
					pila.HelpIndex = Owner.HelpIndex + 1;
				}
			}
			else if( Owner.Status == 1 )
			{
				Owner.ObjectCollected();

				util.StepProgress(); 
				util.AddSmallNote( "a11", "sapfir", util.pogrebAlmazNames );

				util.StepProgress(); 
				util.AvatarHelp( "sapfir_pogreb" );

				// A count equal to the array length means the item just taken was the last one
				// missing; the check runs before Status becomes 2.
				if( util.CollectedItemsCount( util.pogrebAlmazNames ) == util.pogrebAlmazNames.Length )
				{
					util.RemoveNotes("a1");
					GameMap.Instance.AddScreenMessage("inv_add:Sapfir.png, 29, 642");
					util.Toggle( "TogglePogreb", false );
					util.ObjectEnable( "l6_Sunduk-verh_0" );
					util.SetHelpIndex( "l6_Sunduk-verh_0", util.GlobalHelpIndex = util.GlobalHelpIndex + 1 );
					util.ObjectDisable( "l6_Dragon02" );
					util.AvatarHelp( "sapfir_sunduk" );
				}
				Owner.Status = 2;
			}
		}

	}


		public void PostCreated( bool loaded )
		{
			if( EntitySystemWorld.Instance.SerializationMode == SerializationModes.World && util.GlobalHelpIndex < Owner.HelpIndex )
				util.GlobalHelpIndex = Owner.HelpIndex;
		}
}

}
