/*
 * Static helpers that the level scripts use to act on named map entities and on the level's
 * interface. Most entity helpers look a name up in Entities, cast it to HOCollected and do nothing
 * when the name is missing or of another type. Notes, dialogs, avatar help and the progress bar go
 * through GameMap, mostly as prefixed screen-message strings. Note and dialog text is translated
 * through LanguageManager, using the map name to pick the table. The EasyMode variants need only
 * half of the listed items, rounded up.
 */
using System;
using Engine;
using Engine.MathEx;
using Engine.EntitySystem;
using Engine.Renderer;
using Engine.MapSystem;
using Engine.SoundSystem;
using Engine.PhysicsSystem;
using Engine.UISystem;
using Engine.EntitySystem.LogicSystem;
using GameCommon;
using GameEntities;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public static class util
	{
		/// <summary>
		/// These are the font sizes and colours the note helpers pass to AddNote. They are public
		/// static fields, so changing one affects every later note.
		/// </summary>
		public static float SmallSize = 0.018f;
		public static float MiddleSize = 0.022f;
		public static float BigSize = 0.026f;
		public static ColorValue Blue = new ColorValue(0.03f, 0f , 1f);
		public static ColorValue Brown = new ColorValue(0.62f, 0f, 0.0f);
		public static ColorValue Black = new ColorValue(0.0f, 0f, 0.0f);

		/// <summary>
		/// a_value is a translation key, not display text; the note is posted under a_key.
		/// </summary>
		public static void AddBigNote( string a_key, string a_value )
		{
			GameMap.Instance.AddNote( a_key, LanguageManager.Instance.Translate(GameMap.Instance.Name, a_value), BigSize, Black );
		}

		public static void AddMiddleNote( string a_key, string a_value )
		{
			GameMap.Instance.AddNote( a_key, LanguageManager.Instance.Translate(GameMap.Instance.Name, a_value), MiddleSize, Blue );
		}

		public static void AddSmallNote( string a_key, string a_value )
		{
			GameMap.Instance.AddNote( a_key, LanguageManager.Instance.Translate(GameMap.Instance.Name, a_value), SmallSize, Brown );
		}

		public static void AddSmallNote( string a_key, string a_value, int a_count )
		{
			// The count goes before the translated text; for example, a count of 3 gives "3 x "
			// followed by the text.
			GameMap.Instance.AddNote(a_key, a_count.ToString() + " x " + LanguageManager.Instance.Translate(GameMap.Instance.Name, a_value), SmallSize, Brown );
		}

		public static void AddSmallBlackNote( string a_key, string a_value, int a_count )
		{
			GameMap.Instance.AddNote(a_key, a_count.ToString() + " x " + LanguageManager.Instance.Translate(GameMap.Instance.Name, a_value), SmallSize, Black );
		}


		/// <summary>
		/// Only names that resolve to HOCollected count toward the total. Example: four found and
		/// one collected gives a black note reading 3 x plus the text. If all are collected, or
		/// none are found at all, the note is struck out instead.
		/// </summary>
		public static void AddSmallNote( string a_key, string a_value, string[] a_strings )
		{
			int _full = 0;
			int _collected = 0;
			foreach (string _s in a_strings) 
			{
				HOCollected _gs = Entities.Instance.GetByName(_s) as HOCollected;
				if (_gs != null) 
				{
					_full += 1;
					if (_gs.Collected)
						_collected++;
				}
			}

			if (_collected == _full) 
			{
				GameMap.Instance.StrikeoutNote( a_key );
				
				return;
			}

			AddSmallBlackNote( a_key, a_value, _full-_collected );
		}

		public static void StrikeoutNote( string a_key )
		{
			GameMap.Instance.StrikeoutNote( a_key );
		}

		public static void RemoveNote( string a_key )
		{
			GameMap.Instance.RemoveNote( a_key );
		}

		public static void StrikeoutNotes( string a_key )
		{
			GameMap.Instance.StrikeoutNotes( a_key );
		}

		public static void RemoveNotes( string a_key )
		{
			GameMap.Instance.RemoveNotes( a_key );
		}

		/// <summary>
		/// Adds one step, clamps it to ProgressTotal and sends the ratio scaled to 86 as a whole
		/// number. Example: 5 of 10 gives 0.5 * 86 = 43, sent as Progress:43. The cast truncates,
		/// so 7 of 9 gives 66.
		/// </summary>
		public static void StepProgress()
		{
			GameMap.Instance.ProgressCurrent += 1;
			if (GameMap.Instance.ProgressCurrent > GameMap.Instance.ProgressTotal)
				GameMap.Instance.ProgressCurrent = GameMap.Instance.ProgressTotal;

			float _current = ((float)GameMap.Instance.ProgressCurrent)/((float)GameMap.Instance.ProgressTotal);
			_current *= 86f;
			int _c = (int)_current;
			string _cc = "Progress:" + _c.ToString();
			GameMap.Instance.AddScreenMessage(_cc);
		}

		/// <summary>
		/// Sets the standard avatar, opens the DialogBig window, then sends the name and the text
		/// translated from the map's Messages table. The overload below differs only in the avatar
		/// it sets.
		/// </summary>
		public static void Say( string a_string )
		{
			GameMap.Instance.AddScreenMessage("SetDisabledAvatar:Standart");
			GameMap.Instance.ShowWindow( "DialogBig" );
			GameMap.Instance.AddScreenMessage( "Name:" + a_string );
			GameMap.Instance.AddScreenMessage("Message:" + LanguageManager.Instance.Translate(GameMap.Instance.Name + "Messages", a_string) );
		}

		public static void Say( string a_avatar, string a_string )
		{
			GameMap.Instance.AddScreenMessage("SetDisabledAvatar:" + a_avatar);
			GameMap.Instance.ShowWindow("DialogBig");
			GameMap.Instance.AddScreenMessage("Name:" + a_string);
			GameMap.Instance.AddScreenMessage("Message:" + LanguageManager.Instance.Translate(GameMap.Instance.Name + "Messages", a_string));
		}

		/// <summary>
		/// Packs the whole dialog into one pipe-separated message, translated from the
		/// Level2Messages table whatever the current map is.
		/// </summary>
		public static void SayNPC(string a_avatar, string a_string)
		{
			GameMap.Instance.AddScreenMessage("NPCDialog|" + a_string + "|" + a_avatar + "|" + LanguageManager.Instance.Translate("Level2Messages", a_string));
		}
		
		public static void AvatarHelp( string a_string )
		{
			GameMap.Instance.AvatarHelp = a_string;
		}


		public static void EnableItemsToCollected( string[] a_subjList )
		{
			foreach(string _i in a_subjList)
			{
				HOCollected _gs = Entities.Instance.GetByName( _i ) as HOCollected;
				if (_gs != null) 
				{
					_gs.Enabled = true;
					_gs.Visible = true;
				}
			}
		}

		/// <summary>
		/// Unlike AddSmallNote, every listed name counts toward the total, so a name with no
		/// HOCollected entity keeps this false. An empty list gives 0 == 0, which enables the
		/// subjects and returns true.
		/// </summary>
		public static bool IsAllItemsCollected( string[] a_objList, string[] a_subjList )
		{
			int _full = 0;
			int _collected = 0;
			foreach (string _s in a_objList) 
			{
				_full += 1;
				HOCollected _gs = Entities.Instance.GetByName(_s) as HOCollected;
				if (_gs != null) 
				{
					if (_gs.Collected) 
					{
						_collected++;
					}
				}
			}

			if (_collected == _full) 
			{
				EnableItemsToCollected( a_subjList );
				
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns only the collected count; names that don't resolve count as not collected.
		/// </summary>
		public static int CollectedItemsCount( string[] a_objList )
		{
			int _full = 0;
			int _collected = 0;
			foreach (string _s in a_objList) 
			{
				_full += 1;
				HOCollected _gs = Entities.Instance.GetByName(_s) as HOCollected;
				if (_gs != null) 
				{
					if (_gs.Collected) 
					{
						_collected++;
					}
				}
			}
			
			return _collected;
		}


		public static void ObjectEnable( string a_objectName )
		{
			HOCollected _gs = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (_gs != null) 
			{
				_gs.Enabled = true;
			}
		}

		public static void ObjectDisable( string a_objectName )
		{
			HOCollected _gs = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (_gs != null) 
			{
				_gs.Enabled = false;
			}
		}

		public static void ObjectsDisable( string[] a_objList )
		{
			foreach(string _i in a_objList)
				ObjectDisable(_i);
		}

		public static void ObjectShow( string a_objectName )
		{
			HOCollected _gs = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (_gs != null) 
			{
				_gs.Visible =  true;
			}
		}

		public static void ObjectHide( string a_objectName )
		{
			HOCollected _gs = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (_gs != null) 
			{
				_gs.Visible =  false;
			}
		}

		public static void ObjectCollected( string a_objectName )
		{
			HOCollected _gs = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (_gs != null) 
			{
				_gs.Collected = true;
			}
		}

		/// <summary>
		/// Sets the path move type and then calls AddTimer; the door script sets the same pair
		/// directly for Knight02.
		/// </summary>
		public static void ObjectMoveOnPath( string a_objectName, GameEntities.MoveTypes a_type )
		{
			HOCollected _gs = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (_gs != null) 
			{
				_gs.MoveOnPath = a_type;
				_gs.AddTimer();
			}
		}

		public static void ObjectSetPos( string a_objectName, Vec3 a_pos )
		{
			HOCollected _gs = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (_gs != null) 
			{
				_gs.Position = a_pos;
			}
		}


		/// <summary>
		/// Changes only attached meshes whose Alias equals a_meshName; other attached objects and
		/// non-matching meshes keep their visibility. ObjectShowMesh mirrors this.
		/// </summary>
		public static void ObjectHideMesh( string a_objectName, string a_meshName )
		{
			HOCollected _gs = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (_gs != null) 
			{
				foreach (MapObjectAttachedObject _o in _gs.AttachedObjects)
				{
					MapObjectAttachedMesh _m = _o as MapObjectAttachedMesh;
					if (_m != null)
						if (_m.Alias == a_meshName)
							_m.Visible = false;
				}
			}
		}

		public static void ObjectShowMesh( string a_objectName, string a_meshName )
		{
			HOCollected _gs = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (_gs != null) 
			{
				foreach(MapObjectAttachedObject _o in _gs.AttachedObjects)
				{
					MapObjectAttachedMesh _m = _o as MapObjectAttachedMesh;
					if (_m != null)
						if (_m.Alias == a_meshName)
							_m.Visible = true;
				}
			}
		}


		public static void ObjectSetStatus( string a_objectName, int a_status )
		{
			HOCollected _gs = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (_gs != null) 
			{
				_gs.Status = a_status;
			}
		}

		/// <summary>
		/// Returns -1 when the name doesn't resolve to an HOCollected entity.
		/// </summary>
		public static int ObjectGetStatus( string a_objectName )
		{
			HOCollected _gs = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (_gs != null)
			{
				return _gs.Status;
			}
	
			return -1;
		}

		/// <summary>
		/// a_status is added as a delta. For example, status 2 with a_status -1 becomes 1, and the
		/// new value is returned; a missing entity returns -1.
		/// </summary>
		public static int ObjectChangeStatus( string a_objectName, int a_status )
		{
			HOCollected _gs = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (_gs != null) 
			{
				_gs.Status += a_status;
				return _gs.Status;
			}

			return -1;
		}


		/// <summary>
		/// Returns false for a missing entity, otherwise whatever SetAnimation reports.
		/// </summary>
		public static bool ObjectSetAnimation( string a_objectName, string a_animation )
		{
			HOCollected _gs = Entities.Instance.GetByName(a_objectName) as HOCollected;
			bool _result = false;
			if (_gs != null) 
			{
				_result = _gs.SetAnimation( a_animation );
			}

			return _result;
		}

		public static void ObjectDoAction( string a_objectName )
		{
			HOCollected _gs = Entities.Instance.GetByName(a_objectName) as HOCollected;
			if (_gs != null) 
			{
				_gs.doAction();
			}
		}

		/// <summary>
		/// Passes the string to the engine console, which runs it as a command.
		/// </summary>
		public static void Exec(string a_command)
		{
            GameCommon.EngineConsole.Instance.ExecuteString( a_command );
		}

		/// <summary>
		/// Halves the number of found entities, rounding up, then shows how many more are needed.
		/// Example: five found and two collected gives ceil(2.5) = 3 needed, so the note reads 1 x.
		/// With four collected the need would be -1, so it is clamped and the note is struck out.
		/// None found gives 0 needed and also strikes it out.
		/// </summary>
		public static void AddSmallNoteEasyMode( string a_key, string a_value, string[] a_strings )
		{
			int _full = 0;
			int _collected = 0;
			foreach (string _s in a_strings) 
			{
				HOCollected _gs = Entities.Instance.GetByName(_s) as HOCollected;
				if (_gs != null) 
				{
					_full += 1;
					if (_gs.Collected)
						_collected++;
				}
			}
			
			_full = (int)Math.Ceiling( _full/2.0f );
			
			int _need = _full - _collected;
			if (_need < 1) 
			{
				_need = 1;
				_collected = _full;
			}
			
			if (_collected == _full) 
			{
				GameMap.Instance.StrikeoutNote( a_key );
				
				return;
			}
			
			AddSmallBlackNote( a_key, a_value, _need );
		}

		public static bool IsAllItemsCollectedEasyMode( string[] a_objList, string[] a_subjList )
		{
			int _full = 0;
			int _collected = 0;
			foreach (string _s in a_objList) 
			{
				_full += 1;
				HOCollected _gs = Entities.Instance.GetByName(_s) as HOCollected;
				if (_gs != null) 
				{
					if (_gs.Collected) 
					{
						_collected++;
					}
				}
			}
			
			// Unlike the note helper, this counts missing names in the total; it matches once the
			// collected count reaches the half.
			_full = (int)Math.Ceiling( _full/2.0f );
			
			// Example: five names need ceil(2.5) = 3 collected. On success every listed object is
			// disabled, including the ones not yet collected, before the subjects are enabled.
			if (_collected >= _full) 
			{
				foreach(string _i in a_objList)
				{
					HOCollected _gs = Entities.Instance.GetByName( _i ) as HOCollected;
					if (_gs != null) 
					{
						_gs.Enabled = false;
					}
				}
				
				EnableItemsToCollected( a_subjList );
				
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Calls each object's own ObjectCollected method, not util.ObjectCollected, which only
		/// sets the flag. Missing objects and ones already collected are skipped and add no
		/// progress step.
		/// </summary>
		public static void CollectRestObjects( string[] a_objList, bool doStepProgress )
		{
			foreach(string _i in a_objList)
			{
				HOCollected _obj = Entities.Instance.GetByName(_i) as HOCollected;
				if (_obj != null && (! _obj.Collected) ) 
				{
					_obj.ObjectCollected();
					if(doStepProgress)
					{
						StepProgress();
					}
				}
			}
		}
	}

}
