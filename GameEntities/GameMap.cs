using System;
using System.Collections;
using System.Collections.Generic;
using Engine;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.MathEx;

namespace GameEntities
{
	/// <summary>
	/// The map of a hidden-object level and the hub between the level logic and the level window.
	/// The logic talks to the window through a queue of text commands (screen messages) and through
	/// the task-list notes; the window talks back through the callbacks On*, which raise the events
	/// that the map's logic class subscribes to. The map also keeps the level's clock, progress,
	/// hint state, held inventory item and camera-rail position, which are saved with the world.
	/// </summary>
	public class GameMap : Map
	{
		static GameMap instance;

		public delegate void DialogClosedDelegate( GameMap entity, string name );
		public delegate void SkipDelegate( GameMap entity, string name );
		public delegate void InvertoryItemClickDelegate( GameMap entity, string name );
		public delegate void HelpDisabledDelegate( GameMap entity, string name );
		public delegate void CreateDelegate( Entity entity );
		public delegate void ResultDelegate( object result );

		/// <summary>Raised with the name of a dialog or puzzle window that closed ("XComplete" when solved).</summary>
		public event DialogClosedDelegate DialogClosed;
		/// <summary>Raised with the text of the skip button when the player presses it.</summary>
		public event SkipDelegate Skip;
		/// <summary>Raised with the id of a click-only inventory item when the player clicks it.</summary>
		public event InvertoryItemClickDelegate InvertoryItemClick;
		/// <summary>Raised with HelpDisableString when the player asks for a hint while hints are off.</summary>
		public event HelpDisabledDelegate HelpDisabled;
		/// <summary>Raised each time the map is post-created (a new level or a loaded one), before PostCreated.</summary>
		public event CreateDelegate Create;

		public enum _HelpStatus
		{
			/// <summary>A hint was just given; the help button cools down until HelpNextTime.</summary>
			Helping,
			/// <summary>No hint is running: the help button is free.</summary>
			Unavaliable,
			/// <summary>Hints are switched off by the level (help_disabled:); pressing help calls OnHelpDisabled.</summary>
			WaitForDownTime,
		}

		/// <summary>
		/// The life of a task-list note. NoteList moves a note from Appearing to Displayed2 (it grows,
		/// then fades in) and from Fading to Hided2 (it fades out, shrinks, then leaves notesList).
		/// Changed makes NoteList lay the note out again at full size.
		/// </summary>
		public enum NoteStatus
		{
			Appearing,
			Displaying,
			Displayed,
			Displayed2,
			Changed,
			Fading,
			Hided,
			Hided2,
			Serialized,
			Executed,
			Removed,
		}

		/// <summary>
		/// A line of the task list: its key orders it in notesList; text, font height and colour are
		/// set by AddNote; lines, strikeouts and the sizes are laid out by NoteList.
		/// </summary>
		public class ScreenNote
		{
			public string key = "";
			public string text = "";
			public NoteStatus status = NoteStatus.Appearing;
			public ColorValue color = new ColorValue( 1, 1, 1, 1 );
			public string font = "";
			public float fontHeight;
			public Vec2 currentSize;
			public Vec2 Size;
			public List<string> lines = new List<string>();
			public List<Range> strikeouts = new List<Range>();
			public bool strikeout;
			public int linesCount;
		}

		/// <summary>A call queued by DoFunction for the level window; its result goes back through ProcessResult.</summary>
		public class FunctionData
		{
			string name;
			List<object> parameters = new List<object>();
			ResultDelegate result;

			internal FunctionData( string name, object[] parameters, ResultDelegate result )
			{
				this.name = name;
				if( parameters != null )
					this.parameters.AddRange( parameters );
				this.result = result;
			}

			public string Name
			{
				get { return name; }
			}

			public List<object> Parameters
			{
				get { return parameters; }
			}

			/// <summary>Hands the value the window computed to the caller's ResultDelegate, if it gave one.</summary>
			public void ProcessResult( object value )
			{
				if( result != null )
					result( value );
			}
		}

		//screen messages: text commands for the level window, in the order they were sent
		Queue<string> screenMessages = new Queue<string>();

		//task list, sorted by key
		SortedList notes = new SortedList( StringComparer.Ordinal );
		List<ScreenNote> notesToSerialize = new List<ScreenNote>();

		//functions for the level window
		List<FunctionData> functions = new List<FunctionData>();
		List<FunctionData> processingFunctions = new List<FunctionData>();
		int processingFunctionsHandle;
		int processingFunctionsIndex;

		string cursor = "none";
		Vec3 invertoryPos;

		[FieldSerialize]
		float time;

		[FieldSerialize]
		int progressCurrent;

		[FieldSerialize]
		int progressTotal;

		[FieldSerialize]
		int helpUsed;

		[FieldSerialize]
		_HelpStatus helpStatus = _HelpStatus.Unavaliable;

		[FieldSerialize]
		float helpNextTime;

		[FieldSerialize]
		string helpDisableString = "";

		[FieldSerialize]
		string avatarHelp = "";

		[FieldSerialize]
		bool easyMode;

		[FieldSerialize]
		float defaultCameraCurveTime;

		[FieldSerialize]
		float currentCameraCurveTime;

		[FieldSerialize]
		MapCameraCurve currentMapCurve;

		[FieldSerialize]
		ColorValue ambientLight = new ColorValue( .5f, .5f, .5f );

		public GameMap()
		{
			instance = this;
		}

		public static new GameMap Instance
		{
			get { return instance; }
		}

		protected override void OnPostCreate( bool loaded )
		{
			instance = this;
			if( !loaded )
				currentCameraCurveTime = defaultCameraCurveTime;

			base.OnPostCreate( loaded );

			if( Create != null )
				Create( this );
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if( instance == this )
				instance = null;
		}

		// Screen messages

		/// <summary>Queues a text command for the level window (inv_add:, Progress:, wnd:..., or text to show).</summary>
		public void AddScreenMessage( string text )
		{
			screenMessages.Enqueue( text );
		}

		/// <summary>The oldest queued message, removed from the queue; null when there is none.</summary>
		public string PopScreenMessage()
		{
			if( screenMessages.Count == 0 )
				return null;
			return screenMessages.Dequeue();
		}

		public int ScreenMessagesCount()
		{
			return screenMessages.Count;
		}

		/// <summary>Asks the level window to open a window: queued as "wnd:" + name, in order with the other messages.</summary>
		public void ShowWindow( string name )
		{
			AddScreenMessage( "wnd:" + name );
		}

		// Callbacks from the level window

		public void OnDialogClosed( string name )
		{
			if( DialogClosed != null )
				DialogClosed( this, name );
		}

		public void OnSkip( string name )
		{
			if( Skip != null )
				Skip( this, name );
		}

		public void OnInvertoryItemClick( string name )
		{
			if( InvertoryItemClick != null )
				InvertoryItemClick( this, name );
		}

		/// <summary>
		/// The player asked for a hint while the level has hints switched off: the helper says why
		/// (the key's text from the map's Messages table), then the level logic is told.
		/// </summary>
		public void OnHelpDisabled( string name )
		{
			if( !string.IsNullOrEmpty( name ) )
			{
				AddScreenMessage( "SetDisabledAvatar:Standart" );
				ShowWindow( "DialogBig" );
				AddScreenMessage( "Name:" + name );
				string message = name;
				if( LanguageManager.Instance != null )
					message = LanguageManager.Instance.Translate( Name + "Messages", name );
				AddScreenMessage( "Message:" + message );
			}

			if( HelpDisabled != null )
				HelpDisabled( this, name );
		}

		// Notes

		/// <summary>The task list: ScreenNote values sorted by key, so "0" comes before "00", "a1", "b5".</summary>
		public SortedList notesList
		{
			get { return notes; }
		}

		/// <summary>Notes put aside for the saved world; the level window restores them after a load.</summary>
		public List<ScreenNote> serializeList
		{
			get { return notesToSerialize; }
		}

		/// <summary>
		/// The notes of serializeList that are still on the task list, written with the world. Loading
		/// a world puts them back in serializeList.
		/// </summary>
		[FieldSerialize]
		List<ScreenNote> SerializedNotes
		{
			get
			{
				//notes set aside by an earlier save and gone since are not written again
				List<ScreenNote> list = new List<ScreenNote>();
				foreach( ScreenNote note in notesToSerialize )
				{
					if( notes[ note.key ] == note && !list.Contains( note ) )
						list.Add( note );
				}
				notesToSerialize = list;
				return new List<ScreenNote>( list );
			}
			set
			{
				notesToSerialize = value ?? new List<ScreenNote>();
			}
		}

		/// <summary>
		/// Adds a line to the task list, or changes the line of the same key. A new line grows in and
		/// fades in; a changed line is laid out again at once and is no longer struck out.
		/// </summary>
		public void AddNote( string key, string text, float fontHeight, ColorValue color )
		{
			ScreenNote note = notes[ key ] as ScreenNote;
			if( note != null && !IsLeaving( note ) )
			{
				note.text = text;
				note.fontHeight = fontHeight;
				note.strikeout = false;
				ColorValue noteColor = color;
				noteColor.Alpha = note.color.Alpha;
				note.color = noteColor;
				if( note.status != NoteStatus.Appearing )
					note.status = NoteStatus.Changed;
				return;
			}

			note = new ScreenNote();
			note.key = key;
			note.text = text;
			note.fontHeight = fontHeight;
			note.color = color;
			note.color.Alpha = 0;
			note.status = NoteStatus.Appearing;
			notes[ key ] = note;
		}

		/// <summary>Strikes the line of the key through.</summary>
		public void StrikeoutNote( string key )
		{
			ScreenNote note = notes[ key ] as ScreenNote;
			if( note != null )
				Strikeout( note );
		}

		/// <summary>Strikes through every line whose key starts with the prefix.</summary>
		public void StrikeoutNotes( string keyPrefix )
		{
			foreach( ScreenNote note in GetNotesByPrefix( keyPrefix ) )
				Strikeout( note );
		}

		/// <summary>Fades the line of the key out; NoteList takes it off the list once it has shrunk away.</summary>
		public void RemoveNote( string key )
		{
			ScreenNote note = notes[ key ] as ScreenNote;
			if( note != null )
				Remove( note );
		}

		/// <summary>Fades out every line whose key starts with the prefix.</summary>
		public void RemoveNotes( string keyPrefix )
		{
			foreach( ScreenNote note in GetNotesByPrefix( keyPrefix ) )
				Remove( note );
		}

		/// <summary>Puts a note of a saved world back on the task list, struck through if it was.</summary>
		public void RestoreNote( ScreenNote note )
		{
			if( note == null || IsLeaving( note ) )
				return;
			AddNote( note.key, note.text, note.fontHeight, note.color );
			if( note.strikeout )
				StrikeoutNote( note.key );
		}

		/// <summary>Lays every shown note out again (the screen size changed).</summary>
		public void ResetNotes()
		{
			foreach( ScreenNote note in notes.Values )
			{
				if( note.status == NoteStatus.Displaying || note.status == NoteStatus.Displayed ||
					note.status == NoteStatus.Displayed2 )
				{
					note.status = NoteStatus.Changed;
				}
			}
		}

		static bool IsLeaving( ScreenNote note )
		{
			return note.status == NoteStatus.Fading || note.status == NoteStatus.Hided ||
				note.status == NoteStatus.Hided2 || note.status == NoteStatus.Removed;
		}

		List<ScreenNote> GetNotesByPrefix( string keyPrefix )
		{
			List<ScreenNote> list = new List<ScreenNote>();
			foreach( ScreenNote note in notes.Values )
			{
				if( note.key.StartsWith( keyPrefix, StringComparison.Ordinal ) )
					list.Add( note );
			}
			return list;
		}

		void Strikeout( ScreenNote note )
		{
			if( IsLeaving( note ) || note.strikeout )
				return;
			note.strikeout = true;
			if( note.status != NoteStatus.Appearing )
				note.status = NoteStatus.Changed;
		}

		void Remove( ScreenNote note )
		{
			if( IsLeaving( note ) )
				return;
			if( note.status == NoteStatus.Appearing )
			{
				//never shown: nothing to fade
				note.status = NoteStatus.Removed;
				notes.Remove( note.key );
				return;
			}
			note.status = NoteStatus.Fading;
		}

		// Functions for the level window

		/// <summary>Queues a call of a level-window function (SetCameraPos, ControlCameraEnabled...) with its parameter.</summary>
		public void DoFunction( string name, object parameter )
		{
			functions.Add( new FunctionData( name, new object[] { parameter }, null ) );
		}

		/// <summary>Queues a call of a level-window function whose value (GetCameraPos...) is handed to result.</summary>
		public void DoFunction( string name, ResultDelegate result )
		{
			functions.Add( new FunctionData( name, null, result ) );
		}

		/// <summary>
		/// Starts a pass over the queued functions and returns its handle for GetFunction. Functions
		/// queued during the pass wait for the next one.
		/// </summary>
		public int StartProcessFunctions()
		{
			processingFunctions = functions;
			functions = new List<FunctionData>();
			processingFunctionsIndex = 0;
			processingFunctionsHandle++;
			return processingFunctionsHandle;
		}

		/// <summary>The next function of the pass, taken off the queue; false when the pass is over.</summary>
		public bool GetFunction( int handle, out FunctionData function )
		{
			function = null;
			if( handle != processingFunctionsHandle || processingFunctionsIndex >= processingFunctions.Count )
				return false;
			function = processingFunctions[ processingFunctionsIndex ];
			processingFunctionsIndex++;
			return true;
		}

		// Level state

		/// <summary>Seconds of play on the level; the level window counts it while the game is not paused.</summary>
		public float Time
		{
			get { return time; }
			set { time = value; }
		}

		public int ProgressCurrent
		{
			get { return progressCurrent; }
			set { progressCurrent = value; }
		}

		/// <summary>The number of progress steps of the level; the level's map data sets it.</summary>
		public int ProgressTotal
		{
			get { return progressTotal; }
			set { progressTotal = value; }
		}

		/// <summary>How many times the player pressed help or skip.</summary>
		public int HelpUsed
		{
			get { return helpUsed; }
			set { helpUsed = value; }
		}

		public _HelpStatus HelpStatus
		{
			get { return helpStatus; }
			set { helpStatus = value; }
		}

		/// <summary>The level time when the help button's cooldown ends.</summary>
		public float HelpNextTime
		{
			get { return helpNextTime; }
			set { helpNextTime = value; }
		}

		/// <summary>The message key said when the player asks for a hint while hints are switched off.</summary>
		public string HelpDisableString
		{
			get { return helpDisableString; }
			set { helpDisableString = value ?? ""; }
		}

		/// <summary>The key of the helper's advice, translated from the "&lt;map name&gt;Avatar" table; "" for none.</summary>
		public string AvatarHelp
		{
			get { return avatarHelp; }
			set { avatarHelp = value ?? ""; }
		}

		/// <summary>The easy mode of the game (the skip button and the counts of items on the notes).</summary>
		public bool EasyMode
		{
			get { return easyMode; }
			set { easyMode = value; }
		}

		/// <summary>The image of the inventory item the player holds, or "none".</summary>
		public string Cursor
		{
			get { return cursor; }
			set { cursor = string.IsNullOrEmpty( value ) ? "none" : value; }
		}

		/// <summary>Whether the player holds the inventory item of the image.</summary>
		public bool IsCursor( string image )
		{
			return cursor == image;
		}

		/// <summary>The point in the world in front of the inventory panel, where found objects fly to.</summary>
		public Vec3 InvertoryPos
		{
			get { return invertoryPos; }
			set { invertoryPos = value; }
		}

		/// <summary>The camera rail the level window follows; null until the window picks one.</summary>
		public MapCameraCurve CurrentMapCurve
		{
			get { return currentMapCurve; }
			set { currentMapCurve = value; }
		}

		/// <summary>The camera's time on the rail.</summary>
		public float CurrentCameraCurveTime
		{
			get { return currentCameraCurveTime; }
			set { currentCameraCurveTime = value; }
		}

		/// <summary>The camera's home time on the rail, where the "default" camera button flies to.</summary>
		public float DefaultCameraCurveTime
		{
			get { return defaultCameraCurveTime; }
		}

		public ColorValue AmbientLight
		{
			get { return ambientLight; }
			set { ambientLight = value; }
		}
	}
}
