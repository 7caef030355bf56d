/*
 * Runs a battle slot that fills with matching tile points and summons a hero when full.
 * addCooldownPoint adds points through CurrentPoint, which caps them at PointMax and keeps the
 * surplus in holdPoint. percentage drives LateUpdate, which eases the clip rects of the greyscale
 * panel and avatar toward it. Two-stage slots (evolve == 2) keep buy data for both stages and swap
 * the avatar, icon and star marks between them. A full first stage moves to the second, and a full
 * second stage summons and drops back. SpecificSetup creates the child objects the other methods
 * use.
 */
using UnityEngine;

public class SlotAttackerMenu : AbstractSlotMenu 
{
		// Posição do icone do Tile em relação ao slot se baseando no ponto cardeal
		public TextAnchor slotTilePosition = TextAnchor.LowerRight;
		/// <summary>
		/// These scales are multiplied by scalaFactor when SpecificSetup builds each part.
		/// </summary>
		private Vector3 fixSlotPanelScale = new Vector3(1.4f, 1.4f, 0.1f);
		private Vector3 fixSlotAvatarScale = new Vector3(0.25f, 0.25f, 0.1f);
		/// <summary>
		/// Per-axis offset of the tile marker, signed by PositionSlotTilePanel.
		/// </summary>
		private Vector3 fixPositionSlotPanel = new Vector3(0.046f, 0.046f, 0.0f);
		
		private Vector3 fixFilterPanelScale = new Vector3(1.5f, 1.5f, 0.1f);
		private Vector3 fixFilterAvatarScale = new Vector3(0.45f, 0.45f, 0.1f);

		private Vector3 fixIconOverrideScale = new Vector3(0.45f, 0.45f, 0.1f);

		// Construtor de Menu Attacker
		public Spawner heroSpawner;

		// Ícone de status de pontos do Tile acumulado
		GameObject tileIconPanel;
		GameObject tileIconAvatar;

		// Filtro da imagem do Slot
		GameObject	filterPanel;
		/// <summary>
		/// Greyscale copy of this slot's own avatar; in a two-stage slot it shows the second stage.
		/// </summary>
		GameObject	filterAvatar;

		// Imagem de cópia do filtro selecionado como fundo
		GameObject parentSlotAvatar;

		// Painel de informação do attacker
		public AttackerDataPanel	dataPanel;

		/// <summary>
		/// Fill fraction set by CurrentPoint and read by LateUpdate and addCooldownPoint.
		/// </summary>
		[Range(0.0f, 1.0f)]
		public float percentage;
		
		/// <summary>
		/// 0 means LateUpdate eases this frame. It is cleared whenever the panel clip differs from
		/// percentage.
		/// </summary>
		private float timeAnimation;
		/// <summary>
		/// Lerp factor per second: at 60 fps a gap from 0 to 0.6 closes by 0.01 in the first frame.
		/// </summary>
		private float smoothTimeInSeconds = 1.0f;

		tk2dClippedSprite spriteFilterPanel;
		tk2dClippedSprite spriteFilterAvatar1;
		tk2dClippedSprite spriteFilterAvatar2;

		tk2dSprite starMarkLevel1;
		tk2dSprite starMarkLevel2;

		private Vector3 fixStarScale = new Vector3(0.35f, 0.35f, 0.1f);

		private Vector3 fixPositionStarMark1 = new Vector3(-0.7f, -1.5f, 0.0f);
		private Vector3 fixPositionStarMark2 = new Vector3(0.7f, -1.5f, 0.0f);

		/// <summary>
		/// Rect is a struct, so these copies must be written back to ClipRect after each change.
		/// </summary>
		Rect clipFilterPanel;
		Rect clipFilterAvatar1;
		Rect clipFilterAvatar2;

		/// <summary>
		/// "MAX" label, shown while ValidateSummon refuses summons.
		/// </summary>
		GameObject maxSummonLabel;

		HeroBuyData evolution1Data;
		/// <summary>
		/// Stage buy data; single-stage slots set only evolution1Data.
		/// </summary>
		HeroBuyData evolution2Data;
				
		//! O ponto atual do Slot
		int currentPoint;
		//! A pontuação que indica se o Slot se tornou uma evolução
		bool isEvolved;
		// Salva a pontuação caso chegue ao máximo e sobrar pontos
		int holdPoint;

		//! Variavel que armazena a evolução atual
		int evolution = 1;

		//! Indica se o slot esta na evolução
		public bool IsEvolved
		{
			get{return isEvolved;}
		}

		//! Atalho para pegar o Attacker Data do Slot
		public SlotAttackerData AttackerData
		{
			get{return (SlotAttackerData)Data;}
		}

		//! Recebe a evolução atual do Slot
		public int Evolution
		{
			get{return evolution;}
		}

		// Recupera os pontos e zera em cache
		private int remainingPoint
		{
			get 
			{
				// Read-and-clear: holdPoint 3 returns 3 and leaves 0, so the surplus is used once.
				int point = holdPoint;
				holdPoint = 0;
				return point;
			}
		}

		/** 
		 * Informa e seta a pontuação atual deste slot.
		 * @param val Valor a ser setado com o ponto atual 
		 **/
		public int CurrentPoint 
		{
			get{ return currentPoint;}
			set
			{
				currentPoint = value;

				// Caps the value and stores the excess: PointMax 10 with 13 set gives 10, with
				// holdPoint 3. Below the cap, holdPoint is left as it was.
				if(currentPoint > AttackerData.PointMax)
				{
					holdPoint = currentPoint - AttackerData.PointMax;
					currentPoint = AttackerData.PointMax;
				}
				
				// The float casts avoid integer division: 4 / 10 gives 0.4.
				percentage = (float)currentPoint / (float)AttackerData.PointMax;
			}
		}
		
		public void OnChangeSlotClick()
		{
			dataPanel.equipAction();
		}

		void LateUpdate()
		{
				if (init && !Data.SlotLocked) {
						if (clipFilterPanel.y != percentage) {
								timeAnimation = 0;
						}
		
						if (timeAnimation == 0) {
								// The panel and the active stage's avatar ease with the same
								// factor, so they reveal together.
								clipFilterPanel.y = Mathf.Lerp (clipFilterPanel.y, percentage, smoothTimeInSeconds * Time.deltaTime);
								spriteFilterPanel.ClipRect = clipFilterPanel;
				
								// Hack: Sistema de troca de Imagem na evolução do slot, por isso conta com 3 variaveis
								if (evolution == 1) {
										clipFilterAvatar1.y = Mathf.Lerp (clipFilterAvatar1.y, percentage, smoothTimeInSeconds * Time.deltaTime);
										spriteFilterAvatar1.ClipRect = clipFilterAvatar1;
								} else {
										clipFilterAvatar2.y = Mathf.Lerp (clipFilterAvatar2.y, percentage, smoothTimeInSeconds * Time.deltaTime);
										spriteFilterAvatar2.ClipRect = clipFilterAvatar2;		
								}
				
								timeAnimation += Time.deltaTime;
						}
				}
		}
	
		protected override void UpdateGraphic() 
		{}
		protected override void SpecificSetup() 
		{ 
			
			// Easing starts idle and only begins once the panel clip differs from percentage.
			timeAnimation = smoothTimeInSeconds;
			percentage = 0f;
			currentPoint = 0;

			// Builds parts only for unlocked slots that have both a tile type and a hero.
			if(AttackerData.Tiles != Slot_TilesType.None && 
			   AttackerData.SummonHero != Slot_NaitoHero.None &&
			   !Data.SlotLocked) 
			{
				// Preenche as peças do Menu Attacker
				tileIconPanel = AddComponentToSlot("SlotTilePanel", "button_bg", transform, PositionSlotTilePanel, scalaFactor * fixSlotPanelScale, 5, false);
				tileIconAvatar = AddComponentToSlot("SlotTileAvatar", "SLOT_ATTACKER_TILE_" + AttackerData.Tiles, tileIconPanel.transform, Vector3.zero, scalaFactor * fixSlotAvatarScale, 6, false);

				// On the menu screen the slot gets only the icon and the tile marker. The fill,
				// MAX label and stage parts are built only elsewhere.
				if (ZenvirixNaitoManager.Instance.CurrentScreen != Sys_ActiveScreen.MENU)
				{

					filterPanel = AddComponentToSlot("FilterPanel", "avatar-socket_bw", transform, Vector3.zero, scalaFactor * fixFilterPanelScale, 3, true);
					filterAvatar = AddComponentToSlot("FilterAvatar", AttackerData.Avatar + "_bw", filterPanel.transform, Vector3.zero, scalaFactor * fixFilterAvatarScale, 4, true);	
				
					spriteFilterPanel = filterPanel.GetComponent<tk2dClippedSprite>();
					clipFilterPanel = spriteFilterPanel.ClipRect;

					maxSummonLabel = AddTextDescription("MaxLabel", SlotPanel.transform, "MAX", new Vector3(7.5f, 7.5f, 0.1f), TextAnchor.MiddleCenter, Color.red, 20, "Menu");
					maxSummonLabel.SetActive(false);

					// The method of this name clears the MAX label once summoning is allowed
					// again.
					NotificationCenter.DefaultCenter().AddObserver(this.gameObject, "CheckMaxSummon");

					// The first stage is looked up by parentSprite.
					if(AttackerData.AttackerData.evolve == 2)
					{
						HeroBuyData parentData = DataBuyCollections.getInstance().getHeroBuyDataByRefId(AttackerData.AttackerData.parentSprite.ToString());
						evolution1Data = (HeroBuyData)parentData.Clone();
						evolution2Data = (HeroBuyData)AttackerData.AttackerData.Clone();

						// Preenche as peças de evolução do Menu Attacker
						parentSlotAvatar = (GameObject)GameObject.Instantiate(filterAvatar);
						parentSlotAvatar.transform.parent = filterPanel.transform;
						parentSlotAvatar.transform.localScale = filterAvatar.transform.localScale;
						parentSlotAvatar.name = "FilterFirstAvatar";
						parentSlotAvatar.GetComponent<tk2dClippedSprite>().SetSprite("SLOT_ATTACKER_" + parentData.Avatar + "_bw");	
						parentSlotAvatar.GetComponent<tk2dClippedSprite>().SortingOrder = filterAvatar.GetComponent<tk2dClippedSprite>().SortingOrder ;
						parentSlotAvatar.GetComponent<tk2dClippedSprite>().Build();

						// Preenche as strelas de level up do Slot
						GameObject star1 = AddComponentToSlot("StarMark1", ZenvirixNaitoManager.Instance.puzzleManager.starCollections, "ICON_Goals_Result_star-empty", slotParent.transform, fixPositionStarMark1, scalaFactor * fixStarScale, 15, false);
						starMarkLevel1 = star1.GetComponent<tk2dSprite>();
						GameObject star2 = AddComponentToSlot("StarMark2", ZenvirixNaitoManager.Instance.puzzleManager.starCollections, "ICON_Goals_Result_star-empty", slotParent.transform, fixPositionStarMark2, scalaFactor * fixStarScale, 15, false);
						starMarkLevel2 = star2.GetComponent<tk2dSprite>();
					
						// Troca entre as evoluções					
						spriteFilterAvatar1 = parentSlotAvatar.GetComponent<tk2dClippedSprite>();
						clipFilterAvatar1 = parentSlotAvatar.GetComponent<tk2dClippedSprite>().ClipRect;
						spriteFilterAvatar2 = filterAvatar.GetComponent<tk2dClippedSprite>();
						clipFilterAvatar2 = spriteFilterAvatar2.ClipRect;

						isEvolved = true;
						// Starts on the first stage, with points and clips reset.
						switchToEvolution1(true);
					}
					else
					{
						// In a single-stage slot evolution stays 1, so only avatar 1 is ever eased
						// or reset.
						evolution1Data = AttackerData.AttackerData;
						spriteFilterAvatar1 = filterAvatar.GetComponent<tk2dClippedSprite>();
						clipFilterAvatar1 = spriteFilterAvatar1.ClipRect;
						isEvolved = false;
					}
				}

				if( !AttackerData.SlotLocked ) {
					this.icon.GetComponent<tk2dSprite>().scale = scalaFactor * fixIconOverrideScale;
				}
			}
		}

		/// <summary>
		/// Returns true when a hero spawned. In a connected battle, player 1 spawns through
		/// HeroSpawner and the other side through EnemySpawner, then sends command 'S' with the
		/// name. A refused summon sets isMaxSummon and shows MAX.
		/// </summary>
		bool SummonHero(string name)
		{
			if ( ZenvirixNaitoManager.Instance.warManager.ValidateSummon())
			{
				maxSummonLabel.SetActive(false);
				
				if( !SceneProperties.isBattleConnected ) 
				{
					ZenvirixNaitoManager.Instance.warManager.HeroSpawner.SpawnByName(name, Char_PlayerType.Player);
				}
				else
				{
					if(NaitoSocial.getInstance().isPlayer1()) {
						ZenvirixNaitoManager.Instance.warManager.HeroSpawner.SpawnByName(name, Char_PlayerType.Player);
					}
					else {
						ZenvirixNaitoManager.Instance.warManager.EnemySpawner.SpawnByName(name, Char_PlayerType.Enemy);
					}

					NaitoSocial.getInstance().SendCommand('S', name);
				}
				
				NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "ChangeSpirit", new AvatarSpiritData( ZenvirixTools.ShoutRandom( NaitoGlobalSettings.SHOUT_GET_SummonHero ), SpeakEmotion_Type.Attack));			    
	    		
				ParticleSystem particleInstance = PathologicalGames.PoolManager.Pools["Particles"].Spawn(ZenvirixNaitoManager.Instance.warManager.effectSummonSlot, this.transform.position , Quaternion.identity).GetComponent<ParticleSystem>();
				particleInstance.Play();				
				return true;
			}
			else
			{
				// Stays set until CheckMaxSummon finds summoning allowed again.
				SceneProperties.isMaxSummon = true;
				maxSummonLabel.SetActive(true);
			}

			return false;
		}

		void CheckMaxSummon()
		{
			if( ZenvirixNaitoManager.Instance.warManager.ValidateSummon()) 
			{
				SceneProperties.isMaxSummon = false;
				maxSummonLabel.SetActive(false);
			}
		}
		
		void resetAvatar()
		{
				// Clears points and clips at once, not eased. Any surplus held in holdPoint is
				// then re-added as points for this slot's own tile type, e.g. 3 left over starts
				// the next fill at 3.
				currentPoint = 0;
				percentage = 0;
				clipFilterPanel.y = 0;
				spriteFilterPanel.ClipRect = clipFilterPanel;
				
				if (evolution == 1) {
						clipFilterAvatar1.y = 0;
						spriteFilterAvatar1.ClipRect = clipFilterAvatar1;
				} else {
						clipFilterAvatar2.y = 0;
						spriteFilterAvatar2.ClipRect = clipFilterAvatar2;
				}
				
				if (holdPoint > 0) {
						addCooldownPoint(AttackerData.Tiles.ToString(), remainingPoint);
				}
		}

		/// <summary>
		/// Returns 3 when the slot has neither a tile nor a hero, and 1 after summoning the first
		/// stage from stage 2. It returns 2 when that summon is refused or MAX is showing, and 0
		/// otherwise.
		/// </summary>
		public int CheckSummonEvolve1()
		{
				if (AttackerData.Tiles == Slot_TilesType.None && 
						AttackerData.SummonHero == Slot_NaitoHero.None) {
						return 3;
				}
				
				if(evolution == 2) 
				{
						evolution = 1;
						// BuyData is set to the first stage before the attempt and restored if the
						// attempt is refused.
						AttackerData.BuyData = evolution1Data;
						
						if(SummonHero(AttackerData.SummonHero.ToString())) 
						{
								switchToEvolution1(false);
								return 1;
						}
						else 
						{
								evolution = 2;
								AttackerData.BuyData = evolution2Data;
								return 2;
						}
				}
				else if( maxSummonLabel.activeSelf ) 
				{
					return 2;
				}
				
				return 0;
		}
		
		public void addCooldownPoint(string pieceType, int val)
		{
				// Matches when the tile enum name appears anywhere inside pieceType.
				if(AttackerData != null && AttackerData.Tiles != Slot_TilesType.None && pieceType.IndexOf(AttackerData.Tiles.ToString()) >= 0) {
						CurrentPoint += val;

						if(percentage >= 1) 
						{
							if(evolution == 1)
							{
								// A full first stage of a two-stage slot advances without
								// summoning.
								if(isEvolved)
								{
									switchToEvolution2();
								}
								else if(SummonHero(AttackerData.SummonHero.ToString())) 
								{
									resetAvatar();
								}
							}
							else 
							{
								if(SummonHero(AttackerData.SummonHero.ToString())) 
								{
									switchToEvolution1(true);
								}
								else {
									// A refused second-stage summon fills the second star while
									// the slot stays full.
									starMarkLevel2.SetSprite("ICON_Goals_Result_star-full");
									starMarkLevel2.Build();
								}
							}
						}
				}
		}
		
		private void switchToEvolution1(bool isReset)
		{
				evolution = 1;
				filterAvatar.SetActive(false);

				if( parentSlotAvatar != null ) 
				{
						parentSlotAvatar.SetActive(true);
				}

				AttackerData.BuyData = evolution1Data;
				
				icon.GetComponent<tk2dSprite>().SetSprite("SLOT_ATTACKER_" + evolution1Data.Avatar);

				starMarkLevel1.SetSprite("ICON_Goals_Result_star-empty");
				starMarkLevel1.Build();

				starMarkLevel2.SetSprite("ICON_Goals_Result_star-empty");
				starMarkLevel2.Build();
				
				// With false, as called from CheckSummonEvolve1, the current points are kept.
				if (isReset) {
						resetAvatar();		
				}
		}
		
		private void switchToEvolution2()
		{
				evolution = 2;
				filterAvatar.SetActive(true);

				if( parentSlotAvatar != null ) 
				{
						parentSlotAvatar.SetActive(false);
				}
				
				AttackerData.BuyData = evolution2Data;
				
				icon.GetComponent<tk2dSprite>().SetSprite("SLOT_ATTACKER_" + evolution2Data.Avatar);				

				starMarkLevel1.SetSprite("ICON_Goals_Result_star-full");
				starMarkLevel1.Build();
				
				// Also pushes any surplus into the second stage.
				resetAvatar();
		}
		
		/**
	 * Recebe um ponto cardeal para informar onde ficará o PositionSlotTilePanel
	 * @return Retorna um Vector com o ponto relativo informado a partir do campo "slotTilePosition"
	 */
		public Vector3 PositionSlotTilePanel 
		{
				get
				{
						// Signs the offset by anchor: LowerRight gives (0.046, -0.046) times
						// scalaFactor; any anchor not listed, such as MiddleCenter, gives the
						// origin.
						if(slotTilePosition == TextAnchor.MiddleLeft)
						{
								return new Vector3((scalaFactor * -fixPositionSlotPanel.x), 0,0);
						}
						else if(slotTilePosition == TextAnchor.MiddleRight)
						{
								return new Vector3((scalaFactor * fixPositionSlotPanel.x), 0,0);
						}
						else if(slotTilePosition == TextAnchor.UpperLeft)
						{
								return new Vector3((scalaFactor * -fixPositionSlotPanel.x), (scalaFactor * fixPositionSlotPanel.y), 0);
						}
						else if(slotTilePosition == TextAnchor.UpperCenter)
						{
								return new Vector3(0, (scalaFactor * fixPositionSlotPanel.y), 0);
						}
						else if(slotTilePosition == TextAnchor.UpperRight)
						{
								return new Vector3((scalaFactor * fixPositionSlotPanel.x), (scalaFactor * fixPositionSlotPanel.x), 0);
						}
						else if(slotTilePosition == TextAnchor.LowerLeft)
						{
								return new Vector3((scalaFactor * -fixPositionSlotPanel.x), (scalaFactor * -fixPositionSlotPanel.y),0);
						}
						else if(slotTilePosition == TextAnchor.LowerCenter)
						{
								return new Vector3(0, (scalaFactor * -fixPositionSlotPanel.y),0);
						}
						else if(slotTilePosition == TextAnchor.LowerRight)
						{
								return new Vector3((scalaFactor * fixPositionSlotPanel.x), (scalaFactor * -fixPositionSlotPanel.y), 0);
						}
						else {
								return new Vector3(0f, 0f, 0f); 
						}
				}
		}
	
		//! @copydoc Object.ToString() 
		public override string ToString()
		{
				return string.Format("[SlotAttacker: slotData={0}, percentage={1}, smoothTimeInSeconds={2}, timeAnimation={3}, pointMax={4}, currentPoint={5}]",
						                                 AttackerData, percentage, smoothTimeInSeconds, timeAnimation, AttackerData.PointMax , currentPoint);			
		}
}
