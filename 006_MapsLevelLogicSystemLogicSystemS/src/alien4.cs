/*
 * On a click at Status 0, opens the "alien5a" dialog, moves Status to 1 and disables the owner.
 * Map uses the closing of that dialog to enable the stone. Clicks at any other status do nothing.
 */
using Engine;
using Engine.Renderer;
using Engine.EntitySystem;
using Engine.MathEx;
using Engine.MapSystem;
using Engine.Utils;
using Engine.FileSystem;
using GameEntities;
using Engine.EntitySystem.LogicSystem;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	public class alien4 : LogicEntityObject
	{
		HOCollected __ownerEntity;

		public alien4( HOCollected ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.Click += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance != null )
					Click();
			};
		}

		public HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		public void Click()
		{

   
				if (Owner.Status==0){
								util.SayNPC("alien","alien5a");
								Owner.Status=1;
								util.ObjectHide("Question_Alien4");
								Owner.Enabled=false;
								util.AvatarHelp("hide_alien");
								}
	}
}
}
