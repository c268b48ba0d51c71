/// <summary>
/// Defines a script of the 'HOCollected' entity type.
/// </summary>
using Engine;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.Renderer;
using Engine.UISystem;
using Engine.PhysicsSystem;
using Engine.MathEx;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// The deer has two talks. Status 0 starts the recipe quest and Status 1 ends it, once the map
	/// script enables the deer again after baking.
	/// </summary>
	public class deer : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		//This object entity
		private GameEntities.HOCollected __ownerEntity;

		public deer( GameEntities.HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			
			ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
			{
				if( LogicSystemManager.Instance != null )
					Click();
			};

		}

		//This object entity
		public GameEntities.HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		//
		// event: Click: Level 3 Logic System Script
		//
		public void Click()
		{
			if(Owner.Status == 0){
				util.SayNPC("deer", "deer1a");
				Owner.Status = 1;
				util.ObjectHide("Question_Deer");
				Owner.Enabled = false;
			}else if(Owner.Status == 1){
				// The deer2a dialog is handled in the map script by name, where it clears the
				// recipe notes.
				util.SayNPC("deer", "deer2a");
				Owner.Status = 2;
				Owner.Enabled = false;
			}

		}

	}
}
