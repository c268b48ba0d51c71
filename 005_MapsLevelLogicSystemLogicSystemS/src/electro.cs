using System;
using Engine;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using GameEntities;

namespace Maps_Level___LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// 
	/// Type files of this project define a single game logic module.
	/// 
	/// You can define several LogicEntityObjects in order to link objects of this module with other entities.
	/// 
	/// Attach objects to entities via maped.
	/// 
	/// The instances of this module will be created in the following cases:
	///		* An entity (for example a static mesh) to which one of the LogicEntityObject objects is attached will be created
	///	
	/// The instances of this module will be deleted in the following cases:
	///		* An entity (for example a static mesh) to which one of the LogicEntityObject objects is attached will be deleted
	///		
	/// </summary>
	public class electro : LogicEntityObject
	{
		/// <summary>
		/// Electrical set made of three groups (wires, tape, voltmeter); each group has its own
		/// counter on the panel.
		/// </summary>
		private HOCollected __ownerEntity;

		public
		electro( HOCollected ownerEntity )
			:
			base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			/////////////////////////////////////////////
			// Events subscription.

			ownerEntity.Click += delegate( Dynamic __entity )
			{
				if( LogicSystemManager.Instance == null )
				{
					return;
				}

				Click();
			};
		}

		public new HOCollected Owner
		{
			get { return __ownerEntity; }
		}

		/// <summary>
		/// Clicked
		/// </summary>
		public void Click()
		{
			// The union of the three groups, used for the overall completion check and for
			// auto-collection.
			string[] el = new string[] {
				"l11_Provoda01_0",
				"l11_Provoda02_0",
				"l11_Provoda03_0",
				"l11_Provoda04_0",
				"l11_Provoda05_0",
				"l11_Lenta01_0",
				"l11_Lenta02_0",
				"l11_Voltmetr_0"
			};

			string[] provod = new string[] {
				"l11_Provoda01_0",
				"l11_Provoda02_0",
				"l11_Provoda03_0",
				"l11_Provoda04_0",
				"l11_Provoda05_0"
			};

			string[] lenta = new string[] {
				"l11_Lenta01_0",
				"l11_Lenta02_0"
			};

			string[] voltmetr = new string[] {
				"l11_Voltmetr_0"
			};

			string[] parts = new string[] {
				"UFO"
			};

			if( GameMap.Instance.EasyMode )
			{
				Owner.ObjectCollected();

				GameUtil.StepProgress();

				// Easy mode needs half of each group, rounded up: wires ceil(5/2)=3, tape
				// ceil(2/2)=1, voltmeter ceil(1/2)=1.
				int provodTMP = (int)Math.Ceiling( provod.Length / 2f );
				// Remaining count, e.g. 3 needed minus 1 collected leaves 2 shown on the counter.
				int provodCount = provodTMP - GameUtil.CollectedItemsCount( provod );
				if( provodCount == 0 )//Если требуемое количество предмето набрано - скрыть картинку отрисовки
				{
					//Скрыть предметы после набора нужного количества
					GameUtil.ObjectsDisable( provod );
					GameMap.Instance.AddScreenMessage( "pic_remove:provoda.png" );
				}
				else
					GameMap.Instance.AddScreenMessage( "counter_update:provoda, " + provodCount );

				int lentaTMP = (int)Math.Ceiling( lenta.Length / 2f );
				int lentaCount = lentaTMP - GameUtil.CollectedItemsCount( lenta );
				if( lentaCount == 0 )//Если требуемое количество предмето набрано - скрыть картинку отрисовки
				{
					//Скрыть предметы после набора нужного количества
					GameUtil.ObjectsDisable( lenta );
					GameMap.Instance.AddScreenMessage( "pic_remove:skotch.png" );
				}
				else
					GameMap.Instance.AddScreenMessage( "counter_update:skotch, " + lentaCount );

				int voltmetrTMP = (int)Math.Ceiling( voltmetr.Length / 2f );
				int voltmetrCount = voltmetrTMP - GameUtil.CollectedItemsCount( voltmetr );
				if( voltmetrCount == 0 )//Если требуемое количество предмето набрано - скрыть картинку отрисовки
				{
					//Скрыть предметы после набора нужного количества
					GameUtil.ObjectsDisable( voltmetr );
					GameMap.Instance.AddScreenMessage( "pic_remove:voltmetr.png" );
				}
				else
					GameMap.Instance.AddScreenMessage( "counter_update:voltmetr, " + voltmetrCount );

				// All three counters must reach zero together before the set completes.
				if( provodCount == 0 && lentaCount == 0 && voltmetrCount == 0 )
				{
					//Автоматическое открытие
					GameUtil.CollectRestObjects( el, true );
					// Re-enables the saucer, which was disabled when it asked for these parts.
					GameUtil.ObjectEnable( "UFO" );

					GameMap.Instance.AddScreenMessage( "inv_remove:kompas.png" );
					GameMap.Instance.AddScreenMessage( "inv_add:detali.png, 34, 628" );
					GameUtil.AvatarHelp( "try_kompas" );
				}

				// Return here so the normal branch does not run for the same click.
				return;
			}

			if( Owner.Enabled ) //Проверка предмета, чтобы нельзя было кликнуть по нему два раза
			{
				Owner.ObjectCollected();
				
				GameUtil.StepProgress();
				
				// Normal mode needs the whole group: 5 wires, 2 tapes, 1 voltmeter.
				int provodCount = provod.Length - GameUtil.CollectedItemsCount( provod );
				if( provodCount == 0 )//Если требуемое количество предмето набрано - скрыть картинку отрисовки
					GameMap.Instance.AddScreenMessage( "pic_remove:provoda.png" );
				else
					GameMap.Instance.AddScreenMessage( "counter_update:provoda, " + provodCount );
				
				int lentaCount = lenta.Length - GameUtil.CollectedItemsCount( lenta );
				if( lentaCount == 0 )//Если требуемое количество предмето набрано - скрыть картинку отрисовки
					GameMap.Instance.AddScreenMessage( "pic_remove:skotch.png" );
				else
					GameMap.Instance.AddScreenMessage( "counter_update:skotch, " + lentaCount );
				
				int voltmetrCount = voltmetr.Length - GameUtil.CollectedItemsCount( voltmetr );
				if( voltmetrCount == 0 )//Если требуемое количество предмето набрано - скрыть картинку отрисовки
					GameMap.Instance.AddScreenMessage( "pic_remove:voltmetr.png" );
				else
					GameMap.Instance.AddScreenMessage( "counter_update:voltmetr, " + voltmetrCount );

				// The normal-mode swap of compass for parts; unlike easy mode, this branch does
				// not enable the UFO.
				if( GameUtil.IsAllItemsCollected( el, parts ) )
				{
					GameMap.Instance.AddScreenMessage( "inv_remove:kompas.png" );
					GameMap.Instance.AddScreenMessage( "inv_add:detali.png, 34, 628" );
					GameUtil.AvatarHelp( "try_kompas" );
				}
			}
		}
	}
}
