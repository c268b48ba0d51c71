/*
 * Gives map scripts one static entry point for the level's notes, dialog lines, progress messages
 * and named-entity changes, and then wires a king character's clicks to a fixed run of dialog
 * steps. Every helper looks up GameMap.Instance or finds entities by name through
 * Entities.Instance, casts them to HOCollected, and silently does nothing when the name is missing
 * or the entity is of another type. Notes and dialog text are translated through LanguageManager,
 * using the map name as the table for notes and the map name plus "Messages" for dialog. Progress
 * and dialog reach the UI as tagged string messages passed to AddScreenMessage. The entity's
 * integer Status is the shared state that KingDialogLogic reads and advances, one step per click.
 */
using System;
using Engine;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.Renderer;
using Engine.EntitySystem.LogicSystem;
using GameEntities;
using GameCommon;

namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Stateless wrappers meant to be called from logic-system scripts. The lookups take no locks
	/// and hold no references between calls, so each call sees the entity set as it is at that
	/// moment.
	/// </summary>
	public static class LevelScriptHelpers
	{
		public struct PanelInfo
		{
			public string name;
			public int count;
			public bool active;
		}

		/// <summary>
		/// Sizes and colours used by the note helpers: big notes are black, middle notes blue,
		/// small notes brown, and the SmallBlack variants pair the small size with black.
		/// </summary>
		public static float SmallSize = 0.018f;
		public static float MiddleSize = 0.022f;
		public static float BigSize = 0.026f;
		public static ColorValue Blue = new ColorValue( 0.03f, 0.0f, 1.0f );
		public static ColorValue Brown = new ColorValue( 0.62f, 0.0f, 0.0f );
		public static ColorValue Black = new ColorValue( 0.0f, 0.0f, 0.0f );
		/// <summary>
		/// The key is the note's identity for later strikeout or removal, while only the value is
		/// translated, using the current map's name as the translation table.
		/// </summary>
		public static void AddBigNote( string a_key, string a_value )
		{
			GameMap.Instance.AddNote( a_key, LanguageManager.Instance.Translate( GameMap.Instance.Name, a_value ), BigSize, Black );
		}

		public static void AddMiddleNote( string a_key, string a_value )
		{
			GameMap.Instance.AddNote( a_key, LanguageManager.Instance.Translate( GameMap.Instance.Name, a_value ), MiddleSize, Blue );
		}

		public static void AddSmallNote( string a_key, string a_value )
		{
			GameMap.Instance.AddNote( a_key, LanguageManager.Instance.Translate( GameMap.Instance.Name, a_value ), SmallSize, Brown );
		}

		/// <summary>
		/// Prefixes the count to the translated text, so a count of 3 gives "3 x " followed by the
		/// translation.
		/// </summary>
		public static void AddSmallNote( string a_key, string a_value, int a_count )
		{
			GameMap.Instance.AddNote( a_key, a_count.ToString() + " x " + LanguageManager.Instance.Translate( GameMap.Instance.Name, a_value ), SmallSize, Brown );
		}

		public static void AddSmallBlackNote( string a_key, string a_value )
		{
			GameMap.Instance.AddNote( a_key, LanguageManager.Instance.Translate( GameMap.Instance.Name, a_value ), SmallSize, Black );
		}

		public static void AddSmallBlackNote( string a_key, string a_value, int a_count )
		{
			GameMap.Instance.AddNote( a_key, a_count.ToString() + " x " + LanguageManager.Instance.Translate( GameMap.Instance.Name, a_value ), SmallSize, Black );
		}

		/// <summary>
		/// Counts only the names that resolve to an HOCollected, so missing entities shrink the
		/// total instead of blocking completion. With 4 found and 1 collected it shows "3 x ..." in
		/// black. When all found are collected, including the case where none are found (0 == 0),
		/// the note is struck out instead.
		/// </summary>
		public static void AddSmallNote( string a_key, string a_value, string[] a_strings )
		{
			int subjCount = 0;
			int collectedCount = 0;
			foreach( string objName in a_strings )
			{
				HOCollected obj = Entities.Instance.GetByName( objName ) as HOCollected;
				if( obj != null )
				{
					subjCount++;
					if( obj.Collected )
						collectedCount++;
				}
			}
			if( collectedCount == subjCount )
			{
				GameMap.Instance.StrikeoutNote( a_key );
				return;
			}
			AddSmallBlackNote( a_key, a_value, subjCount - collectedCount );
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
		/// Clamps the counter at ProgressTotal before scaling, so extra calls keep reporting the
		/// top value. Example: current 5 of total 10 gives 0.5 * 86 = 43, truncated to int, and
		/// sends "Progress:43".
		/// </summary>
		public static void StepProgress()
		{
			GameMap.Instance.ProgressCurrent += 1;
			if( GameMap.Instance.ProgressCurrent > GameMap.Instance.ProgressTotal )
				GameMap.Instance.ProgressCurrent = GameMap.Instance.ProgressTotal;
			float percent = (float)GameMap.Instance.ProgressCurrent / (float)GameMap.Instance.ProgressTotal;
			percent = percent * 86.0f;
			int res = (int)percent;
			string str = "Progress:" + res.ToString();
			GameMap.Instance.AddScreenMessage( str );
		}

		/// <summary>
		/// Sends three screen messages around opening the "DialogBig" window. "Name:" carries the
		/// raw key, and "Message:" carries its translation from the map's Messages table. This
		/// overload always uses the "Standart" avatar.
		/// </summary>
		public static void Say( string a_string )
		{
			GameMap.Instance.AddScreenMessage( "SetDisabledAvatar:Standart" );
			GameMap.Instance.ShowWindow( "DialogBig" );
			GameMap.Instance.AddScreenMessage( "Name:" + a_string );
			GameMap.Instance.AddScreenMessage( "Message:" + LanguageManager.Instance.Translate( GameMap.Instance.Name + "Messages", a_string ) );
		}

		public static void Say( string a_avatar, string a_string )
		{
			GameMap.Instance.AddScreenMessage( "SetDisabledAvatar:" + a_avatar );
			GameMap.Instance.ShowWindow( "DialogBig" );
			GameMap.Instance.AddScreenMessage( "Name:" + a_string );
			GameMap.Instance.AddScreenMessage( "Message:" + LanguageManager.Instance.Translate( GameMap.Instance.Name + "Messages", a_string ) );
		}

		/// <summary>
		/// Packs key, avatar and translated text into one pipe-separated
		/// "NPCDialog|key|avatar|text" message. A '|' inside any part would shift the fields.
		/// </summary>
		public static void SayNPC( string a_avatar, string a_string )
		{
			GameMap.Instance.AddScreenMessage( "NPCDialog|" + a_string + "|" + a_avatar + "|" + LanguageManager.Instance.Translate( GameMap.Instance.Name + "Messages", a_string ) );
		}

		public static void AvatarHelp( string a_string )
		{
			GameMap.Instance.AvatarHelp = a_string;
		}

		/// <summary>
		/// Turns on both Enabled and Visible for every listed entity that exists. Names that don't
		/// resolve are skipped.
		/// </summary>
		public static void EnableItemsToCollected( string[] a_subjList )
		{
			foreach( string subjName in a_subjList )
			{
				HOCollected subj = Entities.Instance.GetByName( subjName ) as HOCollected;
				if( subj != null )
				{
					subj.Enabled = true;
					subj.Visible = true;
				}
			}
		}

		/// <summary>
		/// Unlike the note helper, this counts every name, found or not. A missing entity therefore
		/// raises objCount without ever being collected, and the result stays false. An empty list
		/// passes (0 == 0) and still enables the subject list. On success the subject items are
		/// enabled as a side effect before true is returned.
		/// </summary>
		public static bool IsAllItemsCollected( string[] a_objList, string[] a_subjList )
		{
			int objCount = 0;
			int collectedCount = 0;
			foreach( string objName in a_objList )
			{
				objCount++;
				HOCollected obj = Entities.Instance.GetByName( objName ) as HOCollected;
				if( obj != null && obj.Collected )
					collectedCount++;
			}
			if( objCount == collectedCount )
			{
				EnableItemsToCollected( a_subjList );
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns only the number of listed entities whose Collected flag is set. Missing names
		/// count as not collected.
		/// </summary>
		public static int CollectedItemsCount( string[] a_objList )
		{
			int objCount = 0;
			int collectedCount = 0;
			foreach( string objName in a_objList )
			{
				objCount++;
				HOCollected obj = Entities.Instance.GetByName( objName ) as HOCollected;
				if( obj != null && obj.Collected )
					collectedCount++;
			}

			return collectedCount;
		}

		/// <summary>
		/// Also shows a companion entity named "Question_" plus the object name, if one exists. The
		/// two lookups are independent, so either may be present without the other.
		/// </summary>
		public static void ObjectEnable( string a_objectName )
		{
			HOCollected obj = Entities.Instance.GetByName( a_objectName ) as HOCollected;
			if( obj != null )
				obj.Enabled = true;
			HOCollected q = Entities.Instance.GetByName( "Question_" + a_objectName ) as HOCollected;
			if( q != null )
				q.Visible = true;
		}

		public static void ObjectsEnable( string[] a_subjList )
		{
			foreach( string name in a_subjList )
			{
				ObjectEnable( name );
			}
		}

		/// <summary>
		/// Mirrors ObjectEnable: it disables the object and hides its "Question_" companion, each
		/// only if found.
		/// </summary>
		public static void ObjectDisable( string a_objectName )
		{
			HOCollected obj = Entities.Instance.GetByName( a_objectName ) as HOCollected;
			if( obj != null )
				obj.Enabled = false;
			HOCollected q = Entities.Instance.GetByName( "Question_" + a_objectName ) as HOCollected;
			if( q != null )
				q.Visible = false;
		}

		public static void ObjectsDisable( string[] a_subjList )
		{
			foreach( string name in a_subjList )
			{
				ObjectDisable( name );
			}
		}

		public static void ObjectShow( string a_objectName )
		{
			HOCollected obj = Entities.Instance.GetByName( a_objectName ) as HOCollected;
			if( obj != null )
				obj.Visible = true;
		}

		public static void ObjectHide( string a_objectName )
		{
			HOCollected obj = Entities.Instance.GetByName( a_objectName ) as HOCollected;
			if( obj != null )
				obj.Visible = false;
		}

		public static void ObjectCollected( string a_objectName )
		{
			HOCollected obj = Entities.Instance.GetByName( a_objectName ) as HOCollected;
			if( obj != null )
				obj.Collected = true;
		}

		/// <summary>
		/// Unlike ObjectSetMoveOnPath, this also calls AddTimer after setting the move type.
		/// </summary>
		public static void ObjectMoveOnPath( string a_objectName, MoveTypes a_type )
		{
			HOCollected obj = Entities.Instance.GetByName( a_objectName ) as HOCollected;
			if( obj != null )
			{
				obj.MoveOnPath = a_type;
				obj.AddTimer();
			}
		}

		public static void ObjectSetPos( string a_objectName, Vec3 a_pos )
		{
			HOCollected obj = Entities.Instance.GetByName( a_objectName ) as HOCollected;
			if( obj != null )
				obj.Position = a_pos;
		}

		/// <summary>
		/// Hides every attached mesh whose alias matches exactly, not just the first. Other
		/// attachment types are ignored.
		/// </summary>
		public static void ObjectHideMesh( string a_objectName, string a_meshName )
		{
			HOCollected obj = Entities.Instance.GetByName( a_objectName ) as HOCollected;
			if( obj != null )
			{
				foreach( MapObjectAttachedObject o in obj.AttachedObjects )
				{
					MapObjectAttachedMesh attachedMesh = o as MapObjectAttachedMesh;
					if( attachedMesh != null && attachedMesh.Alias == a_meshName )
						attachedMesh.Visible = false;
				}
			}
		}

		public static void ObjectShowMesh( string a_objectName, string a_meshName )
		{
			HOCollected obj = Entities.Instance.GetByName( a_objectName ) as HOCollected;
			if( obj != null )
			{
				foreach( MapObjectAttachedObject o in obj.AttachedObjects )
				{
					MapObjectAttachedMesh attachedMesh = o as MapObjectAttachedMesh;
					if( attachedMesh != null && attachedMesh.Alias == a_meshName )
						attachedMesh.Visible = true;
				}
			}
		}

		/// <summary>
		/// Walks AttachedObjects in order and reveals the first hidden mesh whose alias contains
		/// the given text, then stops. Each call reveals at most one more mesh, and once all
		/// matches are visible it does nothing.
		/// </summary>
		public static void ObjectShowRandomMesh( string a_objectName, string a_meshName )
		{
			HOCollected obj = Entities.Instance.GetByName( a_objectName ) as HOCollected;
			if( obj != null )
			{
				foreach( MapObjectAttachedObject o in obj.AttachedObjects )
				{
					MapObjectAttachedMesh attachedMesh = o as MapObjectAttachedMesh;
					if( attachedMesh != null && attachedMesh.Alias.IndexOf( a_meshName ) > -1 && !attachedMesh.Visible )
					{
						attachedMesh.Visible = true;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Same exact-alias match as the mesh helpers, applied to attached particle systems.
		/// </summary>
		public static void ObjectShowParticles( string a_objectName, string a_partName )
		{
			HOCollected obj = Entities.Instance.GetByName( a_objectName ) as HOCollected;
			if( obj != null )
			{
				foreach( MapObjectAttachedObject o in obj.AttachedObjects )
				{
					MapObjectAttachedParticle attachedParticle = o as MapObjectAttachedParticle;
					if( attachedParticle != null && attachedParticle.Alias == a_partName )
						attachedParticle.Visible = true;
				}
			}
		}

		public static void ObjectHideParticles( string a_objectName, string a_partName )
		{
			HOCollected obj = Entities.Instance.GetByName( a_objectName ) as HOCollected;
			if( obj != null )
			{
				foreach( MapObjectAttachedObject o in obj.AttachedObjects )
				{
					MapObjectAttachedParticle attachedParticle = o as MapObjectAttachedParticle;
					if( attachedParticle != null && attachedParticle.Alias == a_partName )
						attachedParticle.Visible = false;
				}
			}
		}

		/// <summary>
		/// Assigns the material to every sub-object of each mesh with a matching alias. Meshes
		/// without a loaded MeshObject are skipped.
		/// </summary>
		public static void ObjectMeshChangeMaterial( string a_objectName, string a_meshName, string a_matName )
		{
			HOCollected obj = Entities.Instance.GetByName( a_objectName ) as HOCollected;
			if( obj != null )
			{
				foreach( MapObjectAttachedObject o in obj.AttachedObjects )
				{
					MapObjectAttachedMesh attachedMesh = o as MapObjectAttachedMesh;
					if( attachedMesh != null && attachedMesh.Alias == a_meshName )
					{
						MeshObject meshObject = attachedMesh.MeshObject;
						if( meshObject != null )
						{
							foreach( MeshObject.SubObject subObject in meshObject.SubObjects )
							{
								subObject.MaterialName = a_matName;
							}
						}
					}
				}
			}
		}

		public static void ObjectSetStatus( string a_objectName, int a_status )
		{
			HOCollected obj = Entities.Instance.GetByName( a_objectName ) as HOCollected;
			if( obj != null )
				obj.Status = a_status;
		}

		/// <summary>
		/// Returns -1 when the name doesn't resolve to an HOCollected.
		/// </summary>
		public static int ObjectGetStatus( string a_objectName )
		{
			HOCollected obj = Entities.Instance.GetByName( a_objectName ) as HOCollected;
			if( obj != null )
				return obj.Status;
			return -1;
		}

		/// <summary>
		/// Adds the delta to the current status and returns the new value. For example, status 2
		/// with delta 3 becomes 5. Returns -1 when the entity isn't found.
		/// </summary>
		public static int ObjectChangeStatus( string a_objectName, int a_status )
		{
			HOCollected obj = Entities.Instance.GetByName( a_objectName ) as HOCollected;
			if( obj != null )
			{
				obj.Status = obj.Status + a_status;
				return obj.Status;
			}
			return -1;
		}

		public static void ObjectSetMoveOnPath( string a_objectName, MoveTypes a_move )
		{
			HOCollected obj = Entities.Instance.GetByName( a_objectName ) as HOCollected;
			if( obj != null )
				obj.MoveOnPath = a_move;
		}

		public static void ObjectDoAction( string a_objectName )
		{
			HOCollected obj = Entities.Instance.GetByName( a_objectName ) as HOCollected;
			if( obj != null )
				obj.doAction();
		}

		/// <summary>
		/// Passes the string unchanged to the engine console for execution.
		/// </summary>
		public static void Exec( string a_command )
		{
			EngineConsole.Instance.ExecuteString( a_command );
		}

		//слабый режим
		public static void AddSmallNoteEasyMode( string a_key, string a_value, string[] a_strings )
		{
			// Counts only the entities that are found, then halves the target rounding up. For
			// example, 5 found gives ceil(2.5) = 3.
			int subjCount = 0;
			int collectedCount = 0;
			foreach( string objName in a_strings )
			{
				HOCollected obj = Entities.Instance.GetByName( objName ) as HOCollected;
				if( obj != null )
				{
					subjCount++;
					if( obj.Collected )
						collectedCount++;
				}
			}
			subjCount = (int)Math.Ceiling( (double)( subjCount / 2.0f ) );

			// Remaining is the halved target minus the number collected. If that drops below 1,
			// collectedCount is forced to the target, so the note is struck out rather than
			// showing a zero or negative count. With a target of 3: 1 collected shows "2 x ...",
			// and 3 or more strikes it out.
			int subjCountTest = subjCount - collectedCount;
			if( subjCountTest < 1 )
			{
				subjCountTest = 1;
				collectedCount = subjCount;
			}

			if( collectedCount == subjCount )
			{
				GameMap.Instance.StrikeoutNote( a_key );
				return;
			}
			AddSmallBlackNote( a_key, a_value, subjCountTest );
		}

		//слабый режим
		public static bool IsAllItemsCollectedEasyMode( string[] a_objList, string[] a_subjList )
		{
			// Counts every listed name, found or not, before halving. For example, 4 names give
			// ceil(2.0) = 2, and 5 give 3.
			int objCount = 0;
			int collectedCount = 0;
			foreach( string objName in a_objList )
			{
				objCount++;
				HOCollected obj = Entities.Instance.GetByName( objName ) as HOCollected;
				if( obj != null && obj.Collected )
					collectedCount++;
			}

			objCount = (int)Math.Ceiling( (double)( objCount / 2.0f ) );

			// This is "at least", so a count that passes the halved target between checks still
			// matches.
			if( collectedCount >= objCount )
			{
				// On success this disables all the listed source objects, collected or not, so the
				// uncollected remainder can no longer be used. It then enables the subject items.
				foreach( string objName in a_objList )
				{
					HOCollected obj = Entities.Instance.GetByName( objName ) as HOCollected;
					if( obj != null )
						obj.Enabled = false;
				}

				EnableItemsToCollected( a_subjList );
				return true;
			}
			return false;
		}

		/// <summary>
		/// Calls ObjectCollected on each found entity not yet collected. When doStepProgress is
		/// set, it advances progress once per entity collected here, not once for the whole list.
		/// </summary>
		public static void CollectRestObjects( string[] a_objList, bool doStepProgress )
		{
			foreach( string objName in a_objList )
			{
				HOCollected obj = Entities.Instance.GetByName( objName ) as HOCollected;
				if( obj != null && !obj.Collected )
				{
					obj.ObjectCollected();
					if( doStepProgress )
						StepProgress();
				}
			}
		}
	}
}

namespace Maps_Level__LogicSystem_LogicSystemScripts
{

	/// <summary>
	/// Binds click handling to an HOCollected. The entity's Status records how far the king
	/// conversation has gone.
	/// </summary>
	public class KingDialogLogic : LogicEntityObject
	{
		HOCollected __ownerEntity;
		public KingDialogLogic( HOCollected ownerEntity )
		: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			// Clicks are forwarded to Click only while LogicSystemManager.Instance exists,
			// otherwise they are dropped.
			ownerEntity.Click += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance != null )
				{
					Click();
				}
			}

			;
		}

		public HOCollected Owner
		{
			get
			{
				return ( __ownerEntity );
			}
		}

		/// <summary>
		/// Each click handles one step: statuses 0 through 6 each show a line, advance Status by
		/// one, hide the Question_King_0 marker and disable the owner. Status 7 or any other value
		/// falls through every branch and does nothing. The first step also sends an inventory
		/// removal message, and the second sets the avatar help key to "find_door". Disabling the
		/// owner after every step means another click is only handled once the entity is enabled
		/// again.
		/// </summary>
		public void Click()
		{
			if( Owner.Status == 0 )
			{
				LevelScriptHelpers.Say( "Surprise", "king1a_me" );
				Owner.Status = 1;
				LevelScriptHelpers.ObjectHide( "Question_King_0" );
				Owner.Enabled = false;

				GameMap.Instance.AddScreenMessage( "inv_remove:zelie.png" );
			}

			else if( Owner.Status == 1 )
			{
				LevelScriptHelpers.Say( "Suspicion", "king2a_me" );
				Owner.Status = 2;
				LevelScriptHelpers.ObjectHide( "Question_King_0" );
				Owner.Enabled = false;
				LevelScriptHelpers.AvatarHelp( "find_door" );
			}

			else if( Owner.Status == 2 )
			{
				LevelScriptHelpers.Say( "Scare", "king3a_me" );
				Owner.Status = 3;
				LevelScriptHelpers.ObjectHide( "Question_King_0" );
				Owner.Enabled = false;
			}

			else if( Owner.Status == 3 )
			{
				LevelScriptHelpers.Say( "Suspicion", "king4a_me" );
				Owner.Status = 4;
				LevelScriptHelpers.ObjectHide( "Question_King_0" );
				Owner.Enabled = false;
			}

			else if( Owner.Status == 4 )
			{
				LevelScriptHelpers.Say( "Cry", "king5a_me" );
				Owner.Status = 5;
				LevelScriptHelpers.ObjectHide( "Question_King_0" );
				Owner.Enabled = false;
			}

			else if( Owner.Status == 5 )
			{
				LevelScriptHelpers.Say( "Scare", "king6a_me" );
				Owner.Status = 6;
				LevelScriptHelpers.ObjectHide( "Question_King_0" );
				Owner.Enabled = false;
			}

			else if( Owner.Status == 6 )
			{
				// The last step goes through SayNPC's single-message dialog instead of the
				// DialogBig window used by the earlier steps.
				LevelScriptHelpers.SayNPC( "king", "king7a" );
				Owner.Status = 7;
				LevelScriptHelpers.ObjectHide( "Question_King_0" );
				Owner.Enabled = false;
			}
		}
	}
}
