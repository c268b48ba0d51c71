using System;
using System.IO;
using System.Collections.Generic;
using System.Security.Cryptography;
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.Renderer;
using Engine.MapSystem;
using Engine.Utils;
using Engine.MathEx;
using GameCommon;
using GameEntities;
using Engine.PhysicsSystem;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
   /// <summary>
   /// Defines a logic class for the map object. To add logic for some map object create file with name which
   /// complies object name. Just learn yourself by given examples.
   /// </summary>
   public class kompas : LogicEntityObject
   {
      GameEntities.HOCollected __ownerEntity;

      public kompas( GameEntities.HOCollected ownerEntity )
         : base( ownerEntity )
      {
         __ownerEntity = ownerEntity;

         ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
         {
            //disable calling logic when object is in editor
            if( LogicSystemManager.Instance == null )
               return;

            Click();
         };
      }

      public new GameEntities.HOCollected Owner
      {
         get { return __ownerEntity; }
      }

     float hide2(Object o)
     {

      util.ObjectEnable("FlyBoat");
      GameEntities.HOCollectedBG budka1 = Entities.Instance.GetByName("Budka_int") as GameEntities.HOCollectedBG;
      if (budka1 != null)
      {
         budka1.Die();
         util.StepProgress();
      }
      return 0.0f;
     }

      public void Click()
      {
         if(Owner.Enabled)
         {
            Owner.ObjectCollected();
           util.Exec("Skip hide");
            hide_budka();
            util.AvatarHelp("end_level");
            util.StrikeoutNotes("c");
            util.RemoveNotes("c");
            util.AddSmallNote("d","fly_away");
            util.StepProgress();
         }
      }
       public void hide_budka()
       {

        util.ObjectEnable("FlyBoat");
        GameEntities.HOCollectedBG budka = Entities.Instance.GetByName("Budka_int") as GameEntities.HOCollectedBG;
        if (budka != null)
        {
           budka.Die();
           util.StepProgress();
        }

       }
   }

   public class svetilniki : LogicEntityObject
   {
      GameEntities.HOCollected __ownerEntity;

      public svetilniki(GameEntities.HOCollected ownerEntity)
         : base(ownerEntity)
      {
         __ownerEntity = ownerEntity;

         ownerEntity.Render += delegate(MapObject __entity, Engine.Renderer.Camera camera)
         {
            //disable calling logic when object is in editor
            if (LogicSystemManager.Instance == null)
               return;

            Render(camera);
         };
      }

      public new GameEntities.HOCollected Owner
      {
         get { return __ownerEntity; }
      }

      public void Render(Engine.Renderer.Camera camera)
      {
         foreach (MapObjectAttachedObject attachedObject in ((Engine.MapSystem.MapObject)Owner).AttachedObjects)
         {
            MapObjectAttachedBillboard a_b = attachedObject as MapObjectAttachedBillboard;
            if (a_b != null)
            {
               float size = 4.5f + World.Instance.Random.NextFloat() * 0.5f;
               a_b.Size = new Vec2(size, size);
              ColorValue c = a_b.Color;
               a_b.Color = c;
            }
         }
      }
   }

   public class propeller : LogicEntityObject
   {
      GameEntities.HOCollected __ownerEntity;

      public float rot;
      public propeller(GameEntities.HOCollected ownerEntity)
         : base(ownerEntity)
      {
         __ownerEntity = ownerEntity;

         ownerEntity.Tick += delegate(Engine.EntitySystem.Entity __entity)
         {
            //disable calling logic when object is in editor
            if (LogicSystemManager.Instance == null)
               return;
            
			Tick();
         };

         ownerEntity.PostCreated +=  delegate(Engine.EntitySystem.Entity __entity, bool loaded)
         {
            //disable calling logic when object is in editor
            if (LogicSystemManager.Instance == null)
               return;
            
			PostCreated(loaded);


         };
      }

      public new GameEntities.HOCollected Owner
      {
         get { return __ownerEntity; }
      }

      public void Tick()
      {
         rot += 100.0f * TickDelta;

         Owner.Rotation = new Angles(0, rot, 0).ToQuat();

      }

	  public void PostCreated(bool loaded)
	  {
        rot = 0.0f;

	  }
   }

   public class vint : LogicEntityObject
   {
      GameEntities.HOCollected __ownerEntity;

      public float rot;
      public vint(GameEntities.HOCollected ownerEntity)
         : base(ownerEntity)
      {
         __ownerEntity = ownerEntity;

         ownerEntity.Tick += delegate(Engine.EntitySystem.Entity __entity)
         {
            //disable calling logic when object is in editor
            if (LogicSystemManager.Instance == null)
               return;

            Tick();
         };

      }

      public new GameEntities.HOCollected Owner
      {
         get { return __ownerEntity; }
      }

      public void Tick()
      {
         rot += 200.0f * TickDelta;

         foreach (MapObjectAttachedObject o in Owner.AttachedObjects)
         {
            Engine.MapSystem.MapObjectAttachedMesh omesh = (Engine.MapSystem.MapObjectAttachedMesh)o;
            omesh.RotationOffset = new Angles(0, rot, 0).ToQuat();
         }



      }
   }
   public static class util
   {
      public static Vec3 FlyBoatOffset = new Vec3(0,0,0);

      public static float SmallSize = 0.018f;
      public static float MiddleSize = 0.022f;
      public static float BigSize = 0.026f;

      public static ColorValue Blue = new ColorValue(0.03f, 0, 1);
      public static ColorValue Brown = new ColorValue(0.62f, 0, 0);
      public static ColorValue Black = new ColorValue(0, 0, 0);


      public static void AddBigNote(string a_key, string a_value)
      {
         GameEntities.GameMap.Instance.AddNote(a_key, LanguageManager.Instance.Translate(GameMap.Instance.Name, a_value), BigSize, Black);
      }
      public static void AddMiddleNote(string a_key, string a_value)
      {
         GameEntities.GameMap.Instance.AddNote(a_key, LanguageManager.Instance.Translate(GameMap.Instance.Name, a_value), MiddleSize, Blue);
      }
      public static void AddSmallNote(string a_key, string a_value)
      {
         GameEntities.GameMap.Instance.AddNote(a_key, LanguageManager.Instance.Translate(GameMap.Instance.Name, a_value), SmallSize, Brown);
      }
      public static void AddSmallNote(string a_key, string a_value, int a_count)
      {
         GameEntities.GameMap.Instance.AddNote(a_key, a_count.ToString()+" x "+LanguageManager.Instance.Translate(GameMap.Instance.Name, a_value), SmallSize, Brown);
      }
      public static void AddSmallBlackNote(string a_key, string a_value, int a_count)
      {
         GameEntities.GameMap.Instance.AddNote(a_key, a_count.ToString() + " x " + LanguageManager.Instance.Translate(GameMap.Instance.Name, a_value), SmallSize, Black);
      }
      public static void AddSmallNote(string a_key, string a_value, string[] a_strings)
      {
         int allToCollect = 0;
         int collected = 0;
         foreach (string a_objName in a_strings)
         {
            GameEntities.HOCollected o = Entities.Instance.GetByName(a_objName) as GameEntities.HOCollected;
            if (o != null)
            {
               ++allToCollect;
               if (o.Collected) ++collected;
            }
         }
         if (collected == allToCollect)
         {
            GameEntities.GameMap.Instance.StrikeoutNote(a_key);
         }
         else
         {
            AddSmallBlackNote(a_key, a_value,allToCollect-collected);
         }
      }

      public static void StrikeoutNote(string a_key)
      {
         GameEntities.GameMap.Instance.StrikeoutNote(a_key);
      }
      public static void RemoveNote(string a_key)
      {
         GameEntities.GameMap.Instance.RemoveNote(a_key);
      }
      public static void StrikeoutNotes(string a_key)
      {
         GameEntities.GameMap.Instance.StrikeoutNotes(a_key);
      }
      public static void RemoveNotes(string a_key)
      {
         GameEntities.GameMap.Instance.RemoveNotes(a_key);
      }
      public static void StepProgress()
      {
         GameEntities.GameMap.Instance.ProgressCurrent += 1;
         if (GameEntities.GameMap.Instance.ProgressCurrent > GameEntities.GameMap.Instance.ProgressTotal)
             GameEntities.GameMap.Instance.ProgressCurrent = GameEntities.GameMap.Instance.ProgressTotal;

         float progress = (float)GameEntities.GameMap.Instance.ProgressCurrent/(float)GameEntities.GameMap.Instance.ProgressTotal;

         progress *= 86.0f;

         int percent = (int) progress;

         string screenMessage = "Progress:"+percent;

         GameEntities.GameMap.Instance.AddScreenMessage(screenMessage);

      }
      public static void UndoProgress()
      {
         GameEntities.GameMap.Instance.ProgressCurrent -= 1;
         if (GameEntities.GameMap.Instance.ProgressCurrent > GameEntities.GameMap.Instance.ProgressTotal)
            GameEntities.GameMap.Instance.ProgressCurrent = GameEntities.GameMap.Instance.ProgressTotal;

         float progress = (float)GameEntities.GameMap.Instance.ProgressCurrent / (float)GameEntities.GameMap.Instance.ProgressTotal;

         progress *= 86.0f;

         int percent = (int)progress;

         string screenMessage = "Progress:" + percent;

         GameEntities.GameMap.Instance.AddScreenMessage(screenMessage);

      }
      public static void Say(string a_string)
      {
         GameEntities.GameMap.Instance.AddScreenMessage("SetDisabledAvatar:Standart");
         GameEntities.GameMap.Instance.ShowWindow("DialogBig");
         GameEntities.GameMap.Instance.AddScreenMessage("Name:" + a_string);
         GameEntities.GameMap.Instance.AddScreenMessage("Message:" + LanguageManager.Instance.Translate("Level1Messages", a_string));

      }
      public static void Say(string a_avatar, string a_string)
      {
         GameEntities.GameMap.Instance.AddScreenMessage("SetDisabledAvatar:"+a_avatar);

         GameEntities.GameMap.Instance.ShowWindow("DialogBig");
         GameEntities.GameMap.Instance.AddScreenMessage("Name:" + a_string);
         GameEntities.GameMap.Instance.AddScreenMessage("Message:" + LanguageManager.Instance.Translate("Level1Messages", a_string));

      }
       
      public static void AvatarHelp(string a_string)
      {
         GameEntities.GameMap.Instance.AvatarHelp = a_string;
      } 

      public static void EnableItemsToCollected(string[] a_subjList)
      {
         foreach (string a_objName in a_subjList)
         {
            GameEntities.HOCollected o = Entities.Instance.GetByName(a_objName) as GameEntities.HOCollected;
            if (o != null)
            {
               o.Enabled = true;
               o.Visible = true;
            }
         }
      }
      public static bool IsAllItemsCollected(string[] a_objList, string[] a_subjList)
      {
         int allToCollect = 0;
         int collected = 0;

         foreach (string a_objName in a_objList)
         {
            ++allToCollect;
            GameEntities.HOCollected o = Entities.Instance.GetByName(a_objName) as GameEntities.HOCollected;
            if (o != null)
            {
               if (o.Collected)
                  ++collected;

            }
         }
         if (allToCollect == collected)
         {
            EnableItemsToCollected(a_subjList);
            return true;
         }
         return false;

      }
      public static void ObjectEnable(string a_objectName)
      {
         GameEntities.HOCollected o = Entities.Instance.GetByName(a_objectName) as GameEntities.HOCollected;
         if (o != null)
         {
            o.Enabled = true;
         }
      }
      public static void ObjectDisable(string a_objectName)
      {
         GameEntities.HOCollected o = Entities.Instance.GetByName(a_objectName) as GameEntities.HOCollected;
         if (o != null)
         {
            o.Enabled = false;
         }
      }
      public static void AllObjectsDisable()
      {
         foreach (Engine.EntitySystem.Entity o1 in Entities.Instance.EntitiesCollection)
         {
            GameEntities.HOCollected o = o1 as GameEntities.HOCollected;
            if (o != null)
            {
               o.Enabled = false;
            }
         }
      }
      public static void HideEnabled()
      {
         foreach (Engine.EntitySystem.Entity o1 in Entities.Instance.EntitiesCollection)
         {
            GameEntities.HOCollected o = o1 as GameEntities.HOCollected;
            if (o != null)
            {
               if (o.Enabled)
               {
                  o.Enabled = false;
                  o.Visible = false;
               }
            }
         }
      }
      public static void ObjectShow(string a_objectName)
      {
         GameEntities.HOCollected o = Entities.Instance.GetByName(a_objectName) as GameEntities.HOCollected;
         if (o != null)
         {
            o.Visible = true;
         }
      }
      public static void ObjectHide(string a_objectName)
      {
         GameEntities.HOCollected o = Entities.Instance.GetByName(a_objectName) as GameEntities.HOCollected;
         if (o != null)
         {
            o.Visible = false;
         }
      }


      public static Engine.Renderer.MeshObject.AnimationState SetAnimation(string a_objectName, string a_aniName, bool a_loop)
      {

         Engine.Renderer.MeshObject.AnimationState result = null;

         GameEntities.HOCollected o = Entities.Instance.GetByName(a_objectName) as GameEntities.HOCollected;
         if (o != null)
         {
            foreach (var it in o.AttachedObjects)
            {
               Engine.MapSystem.MapObjectAttachedMesh omesh = it as Engine.MapSystem.MapObjectAttachedMesh;

               if (omesh != null)
               {
                  Engine.Renderer.MeshObject mesh = omesh.MeshObject;
                  if (mesh != null)
                  {
                     foreach (Engine.Renderer.MeshObject.AnimationState anim in mesh.AnimationStates)
                     {
                        if (anim.Name == a_aniName)
                        {
                           anim.Enable = true;
                           result = anim;
                           anim.Loop = a_loop;
                        }
                        else
                           anim.Enable = false;
                     }
                  }
               }
            }
         }
         return result;
      }

      public static void DetachObject(string a_parentName, string a_childName, string a_logicName)
      {
         GameEntities.HOCollectedBG parent = Entities.Instance.GetByName(a_parentName) as GameEntities.HOCollectedBG;

         if (parent != null)
         {
            MapObjectAttachedMapObject aChild = parent.GetAttachedObjectByAlias(a_childName) as MapObjectAttachedMapObject;
            if (aChild != null)
            {
               aChild.UseOwnerScale = false;
               aChild.DetachOnOwnerDestroy = true;

               GameEntities.HOCollected child = aChild.MapObject as GameEntities.HOCollected;
               if (child != null)
               {
                  child.Enabled = true;
                  child.LogicClass = LogicSystemManager.Instance.MapClassManager.GetByName(a_logicName);

               }

               parent.Detach(aChild);

            }
         }

      }
      public static void ObjectDoAction(string a_objectName)
      {
         GameEntities.HOCollected o = Entities.Instance.GetByName(a_objectName) as GameEntities.HOCollected;
         if (o != null)
         {
            o.doAction();
         }
      }
      public static void ObjectRename(string a_objectName, string a_objectNewName)
      {
         GameEntities.HOCollected o = Entities.Instance.GetByName(a_objectName) as GameEntities.HOCollected;
         if (o != null)
         {
            o.Name = a_objectNewName;
         }
      }
      public static void ObjectDie(string a_objectName)
      {
         GameEntities.HOCollected o = Entities.Instance.GetByName(a_objectName) as GameEntities.HOCollected;
         if (o != null)
         {
            o.Die();
         }
      }

      public static void Exec(string a_command)
      {
         GameCommon.EngineConsole.Instance.ExecuteString(a_command);
      }

      public static void AddSmallNoteEasyMode(string a_key, string a_value, string[] a_strings)
      {
         int allToCollect = 0;
         int collected = 0;
         foreach (string a_objName in a_strings)
         {
            GameEntities.HOCollected o = Entities.Instance.GetByName(a_objName) as GameEntities.HOCollected;
            if (o != null)
            {
               ++allToCollect;
               if (o.Collected) ++collected;
            }
         }

         allToCollect = (int)Math.Ceiling((float)allToCollect/2);

         int restCount = allToCollect - collected;

         if (restCount < 1)
         {
             restCount = 1;
             collected = allToCollect;
         }

         if (collected == allToCollect)
         {
            GameEntities.GameMap.Instance.StrikeoutNote(a_key);
         }
         else
         {

            AddSmallBlackNote(a_key, a_value, restCount);
         }
      }

      public static bool IsAllItemsCollectedEasyMode(string[] a_objList, string[] a_subjList)
      {
         int allToCollect = 0;
         int collected = 0;

         foreach (string a_objName in a_objList)
         {
            ++allToCollect;
            GameEntities.HOCollected o = Entities.Instance.GetByName(a_objName) as GameEntities.HOCollected;
            if (o != null)
            {
               if (o.Collected)
                  ++collected;

            }
         }

         allToCollect = (int)Math.Ceiling((float)allToCollect/2);


         if (collected >= allToCollect)
         {
            foreach (string a_objName in a_objList)
            {
                GameEntities.HOCollected o = Entities.Instance.GetByName(a_objName) as GameEntities.HOCollected;
                if (o != null)
                {
                   o.Enabled = false;
                }
            }
            EnableItemsToCollected(a_subjList);
            return true;
         }
         return false;

      }

      public static void CollectRestObjects(string[] a_objList, bool doStepProgress)
      {
         foreach (string a_objName in a_objList)
         {
            GameEntities.HOCollected o = Entities.Instance.GetByName(a_objName) as GameEntities.HOCollected;
            if (o != null)
            {
               if (!o.Collected)
               {
                  o.ObjectCollected();
                  if (doStepProgress)
                  {
                     util.StepProgress();
                  }

               }
            }
         }
      }
   }



   /// <summary>
   /// Defines a logic class for the map object. To add logic for some map object create file with name which
   /// complies object name. Just learn yourself by given examples.
   /// </summary>
   public class budka : LogicEntityObject
   {
      GameEntities.HOCollected __ownerEntity;

      public budka( GameEntities.HOCollected ownerEntity )
         : base( ownerEntity )
      {
         __ownerEntity = ownerEntity;

         ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
         {
            //disable calling logic when object is in editor
            if( LogicSystemManager.Instance == null )
               return;

            Click();
         };
      }

      public new GameEntities.HOCollected Owner
      {
         get { return __ownerEntity; }
      }

      public void Click()
      {
         if (Owner.Enabled)
         {
            Owner.Enabled = false;
             GameEntities.HOCollectedBG budka = (GameEntities.HOCollectedBG)Entities.Instance.Create("Budka_int", Map.Instance);
            if (budka != null)
            {
               budka.Name = "Budka_int";
               budka.Visible = true;
               Vec3 pos = new Vec3(20, -20, 5.0f);
               budka.Position = pos;
               budka.Rotation = new Angles(0, 0, 30).ToQuat();
               budka.LogicClass = LogicSystemManager.Instance.MapClassManager.GetByName("budka_int");

               budka.PostCreate();

               util.StepProgress();
               util.Say("Surprise", "me_clear_bones");

            }

            util.StepProgress();
            util.AvatarHelp("clear_bones");
            util.Exec("Skip budka");

         }
      }
   }

   /// <summary>
   /// Defines a logic class for the map object. To add logic for some map object create file with name which
   /// complies object name. Just learn yourself by given examples.
   /// </summary>
   public class chest : LogicEntityObject
   {
      GameEntities.HOCollected __ownerEntity;

      [Engine.EntitySystem.Entity.FieldSerialize]
      public bool open;

      [Engine.EntitySystem.Entity.FieldSerialize]
      public float offset;

      [Engine.EntitySystem.Entity.FieldSerialize]
      public Vec3 origPos;

      /// <summary>
      /// Positions for children mesh
      /// </summary>
      protected Dictionary<MapObjectAttachedMesh, Vec3> origPoses = new Dictionary<MapObjectAttachedMesh, Vec3>();

      public chest( GameEntities.HOCollected ownerEntity )
         : base( ownerEntity )
      {
         __ownerEntity = ownerEntity;

         ownerEntity.Click += delegate( GameEntities.Dynamic __entity )
         {
            //disable calling logic when object is in editor
            if( LogicSystemManager.Instance == null )
               return;

            Click();
         };
         ownerEntity.PostCreated += delegate(Engine.EntitySystem.Entity __entity, bool loaded)
         {
             //disable calling logic when object is in editor
             if (LogicSystemManager.Instance == null)
                 return;

             PostCreated(loaded);


         };
         ownerEntity.Render += delegate(MapObject __entity, Engine.Renderer.Camera camera)
         {
             //disable calling logic when object is in editor
             if (LogicSystemManager.Instance == null)
                 return;

             Render(camera);
         };

      ownerEntity.Tick += delegate(Engine.EntitySystem.Entity __entity)
      {
          //disable calling logic when object is in editor
          if (LogicSystemManager.Instance == null)
              return;

          Tick();
      };
      }

      public new GameEntities.HOCollected Owner
      {
         get { return __ownerEntity; }
      }


      public void Click()
      {
         if (Owner.Status == 0)
         {
            //up 3 bone notes
            util.Say("Suspicion", "find_key");
            string[] bonesItems =
               {
                  "Bone-01",
                  "Bone-02",
                  "Bone-03"
               };
            util.EnableItemsToCollected(bonesItems);
            if (GameEntities.GameMap.Instance.EasyMode)
            {
                util.AddSmallNoteEasyMode("a21", "Bone", bonesItems);
            } 
            else
            {
                util.AddSmallNote("a21", "Bone", bonesItems);
            }
            util.AddSmallNote("a29", "\n");

            Owner.Enabled = false;
             Owner.Status = 1;

            util.AvatarHelp("find_bones");
            if (GameEntities.GameMap.Instance.Cursor == "hlam.png")
            {
               GameEntities.GameMap.Instance.AddScreenMessage("inv_reset");
            }
         }
         else if (Owner.Status == 1)
         {

            Engine.PhysicsSystem.ServoMotor open1 = Owner.PhysicsModel.GetMotor("chest_open") as Engine.PhysicsSystem.ServoMotor;
            Engine.PhysicsSystem.ServoMotor close1 = Owner.PhysicsModel.GetMotor("chest_close") as Engine.PhysicsSystem.ServoMotor;
            if (open1 != null && close1 != null)
            {
               if (!open)
               {

                  if (GameEntities.GameMap.Instance.IsCursor("key.png"))
                  {
                     open1.Enabled = true;
                     close1.Enabled = false;

                     open = !open;
                     GameEntities.GameMap.Instance.AddScreenMessage("inv_remove:key.png");
                     util.AvatarHelp("put_tools");
                     util.StrikeoutNote("a20");

                     util.RemoveNotes("a21");
                     util.RemoveNotes("a22");
                     util.RemoveNotes("a23");
                     util.RemoveNotes("a29");
                     util.StepProgress();

                     Owner.PlaySound("HO/Sounds/main_chest_open.ogg");

                  }
                  else
                  {
                     util.Say("key_need");
                  }
               }
               else
               {

                  if (GameEntities.GameMap.Instance.IsCursor("hlam.png"))
                  {
                     close1.Enabled = true;
                     open1.Enabled = false;
                     open = !open;
                     GameEntities.GameMap.Instance.AddScreenMessage("inv_remove:hlam.png");
                     Owner.Enabled = false;
                     string[] flyboatItems =
                     {
                        "Arbuz-01",
                        "Arbuz-02",
                        "Arbuz-03",
                        "Arbuz-04",
                        "Arbuz-05",
                        "Arbuz-06",
                        "Arbuz-07"

                     };

                     util.EnableItemsToCollected(flyboatItems);
                     util.StrikeoutNote("a40");
                     util.RemoveNotes("a");
                     util.Say("me_find_arbuzes");
                     util.AvatarHelp("collect_arbuzes");
                     util.StepProgress();
                       Owner.PlaySound("HO/Sounds/main_chest_close.ogg");


                  }
                  else
                  {
                     util.Say("hlam_need");
                  }

               }
            }
         }
      }
       public void PostCreated( bool loaded)
      {
          open = false;
          origPos =  ((Engine.MapSystem.MapObject)Owner).Position;

          offset = 0.0f;
          open = false;
          origPos = ((Engine.MapSystem.MapObject)Owner).Position;

          offset = 0.0f;

          if (Owner != null)
          {
              foreach (MapObjectAttachedObject attachedObject in Owner.AttachedObjects)
              {
                  Engine.MapSystem.MapObjectAttachedMesh omesh =
                      attachedObject as Engine.MapSystem.MapObjectAttachedMesh;
                  if (omesh != null)
                  {
                      if (omesh.Body != null)
                      {
                          origPoses[omesh] = omesh.PositionOffset;
                      }
                  }
              }
          }
       }

      public void Render(Engine.Renderer.Camera camera)
      {
      }

       public void Tick()
       {
          offset += TickDelta;

         if (Owner != null)
         {
            foreach (MapObjectAttachedObject attachedObject in Owner.AttachedObjects)
            {
               Engine.MapSystem.MapObjectAttachedMesh omesh = attachedObject as Engine.MapSystem.MapObjectAttachedMesh;
               if (omesh != null)
               {
                  if (omesh.Body != null)
                  {
                     omesh.PositionOffset = (origPoses[omesh] + util.FlyBoatOffset) * omesh.Body.Rotation.GetInverse();

                  }
               }
            }
         }
      }
   }
}
