/*
 * Routes clicks through a designer-built logic method. Click calls mult, which finds the map logic
 * class "sani", fetches its method "mult" and executes it on this object with an empty argument
 * array. Three further public methods act on the scene: prepareSani shows the two Holodilnik
 * meshes on "l8q_Sani_0", and runSani starts path following with a timer. finishSani hides those
 * meshes, shows "l8_Holodilnik_full_0", enables "Snegovik" and disables the owner.
 */
#region Using directives

using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MathEx;
using Engine.Renderer;
using GameEntities;

#endregion

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
   public class sani : LogicEntityObject
   {
       private HOCollected __ownerEntity;

		public sani( HOCollected ownerEntity )
			:base((Entity)ownerEntity)
		{
           __ownerEntity = ownerEntity;

           ownerEntity.Click += delegate (Dynamic __entity) 
           {
               if ( Engine.EntitySystem.LogicSystemManager.Instance != null ) 
                   Click(); 
           };
		}

       public HOCollected Owner
       {
           get { return __ownerEntity; }
       }

       public void Click()
       {
           mult();
       }

       public void mult()
       {
           LogicClass c = LogicSystemManager.Instance.MapClassManager.GetByName("sani");
           // The explicit cast throws if the method found is a different kind of logic method.
           LogicDesignerMethod m = (LogicDesignerMethod)c.GetMethodByName("mult");
           m.Execute(this, new object[0]);
       }

       public void runSani()
       {
            Owner.MoveOnPath = MoveTypes.FollowPath;
            Owner.AddTimer();
       }

       public void prepareSani()
       {
           util.ObjectShowMesh("l8q_Sani_0", "Holodilnik");
           util.ObjectShowMesh("l8q_Sani_0", "Holodilnik-door");
       }

       public void finishSani()
       {
           util.ObjectHideMesh("l8q_Sani_0", "Holodilnik");
           util.ObjectHideMesh("l8q_Sani_0", "Holodilnik-door");
           util.ObjectShow("l8_Holodilnik_full_0");
           util.ObjectEnable("Snegovik");
           Owner.Enabled = false;
           util.AvatarHelp("speak_snowman");
       }
   }
}
