/*
 * Models a town building whose rank and timed upgrade live in Profile, and keeps its Spine skins,
 * animations, mound, fence, lock, scaffolding, bow, callouts and local notification in step with
 * that state. Awake registers the building and hooks the controller's events, then Start calls
 * LoadFromProfile, which clamps the rank, resumes or finishes any pending upgrade and applies the
 * rank visuals. An upgrade is in progress while Profile.BuildingUpgradeTime is above zero:
 * StartUpgrade stamps the current time, ResumeUpgrade compares elapsed time with the next rank's
 * Time, and UpgradeComplete raises the rank, clears the time and shows the bow. UntieBow later
 * clears the bow flag, and subclasses extend the virtual hooks and events.
 */
using UnityEngine;
using NORBERIO;
using Spine;
using System.Collections.Generic;
using Holoville.HOTween;

[RequireComponent(typeof(MapObject)), RequireComponent(typeof(BuildingController))]
public abstract class Building : BanditsBehaviour
{
	public delegate void BuildingDelegate(Building building);

	public event BuildingDelegate OnLoadedFromProfile;
	
	public event BuildingDelegate OnUpgradeStart;
	
	public event BuildingDelegate OnUpgradeComplete;
	
	public event BuildingDelegate OnWorkComplete;

	public event BuildingDelegate OnBowComplete;

	/// <summary>
	/// One entry in TopPositions or BowPositions; FindPositionForRank picks the first entry whose
	/// Rank is at or below the current rank.
	/// </summary>
	[System.Serializable]
	public class RankPosition
	{
		public int Rank;
		public Vector2 Position;
	}

	public BuildingInterface BuildingInterface;
	public SkeletonAnimation Bow;
	public GameObject Mound;
	public GameObject Fence;
	public GameObject Scaffolding;
	public tk2dSprite Lock;
	public FloatNotice Notice;
	public TMPro.TextMeshPro NoticeText;
	public List<SkeletonAnimation> Animations;
	public List<SkeletonAnimation> IdleAnimations;
	public List<RankPosition> TopPositions;
	public List<RankPosition> BowPositions;

	private MapObject mapObject;
	/// <summary>
	/// Endless selection flash tween; it is created in Selected mode and killed in Default mode and
	/// in OnDestroy.
	/// </summary>
	private Sequence flashSequence;
	/// <summary>
	/// Lazily filled by the BuildingData property from the building type.
	/// </summary>
	private BuildingDataManager.BuildingData buildingData;
	/// <summary>
	/// Mode from the previous HandleModeChanged call, so the tap bounce only plays when leaving
	/// Default.
	/// </summary>
	private BuildingController.Mode cachedMode;

	protected ContextualTutorial contextualTutorial;
	//-----------------------------------------------------------------
	public abstract BuildingProfile Profile
	{
		get;
	}
	
	public BuildingController Controller
	{
		get;
		private set;
	}

	public BuildingDataManager.UpgradeData UpgradeData
	{
		get;
		private set;
	}

	public BuildingDataManager.UpgradeData NextUpgradeData
	{
		get
		{
			// Data for the rank above the current one; callers such as ReachRequiredLevel and
			// ScheduleUpgradeNotification check it for null and treat null as no further upgrade.
			return BuildingData.FindUpgrade(Profile.BuildingRank + 1);
		}
	}

	protected virtual Vector3 OpenedDelta
	{
		get
		{
			return new Vector3(0, 0, 0);
		}
	}

	protected virtual float OpenZoom
	{
		get
		{
			return 0.75f;
		}
	}

	public float BuildingColor
	{
		get;
		set;
	}

	public virtual bool IsWorking
	{
		get
		{
			// A nonzero stored start time marks an upgrade in progress; UpgradeComplete resets it
			// to 0.
			return Profile.BuildingUpgradeTime > 0;
		}
	}

	public virtual int WorkRemaining
	{
		get
		{
			int remaining = 0;
			if(IsWorking)
			{
				BuildingDataManager.UpgradeData nextData = BanditsSingleton<BuildingDataManager>.Instance.FindUpgrade(BuildingType, Profile.BuildingRank + 1);
				if(nextData != null)
				{
					// Example: started at 1000, now 1300, next rank Time 600, so 300 remains; once
					// elapsed passes Time the result goes negative until ResumeUpgrade completes
					// the upgrade.
					int existingTime = BanditsSingleton<GameManager>.Instance.CurrentTime - Profile.BuildingUpgradeTime;
					int workTime = (int)nextData.Time;
					remaining = workTime - existingTime;
				}
			}
			return remaining;
		}
	}

	public string BuildingType
	{
		get
		{
			// The GameObject name is the key for every data lookup, so renaming the object changes
			// which building and upgrade data are found.
			return gameObject.name;
		}
	}

	public BuildingDataManager.BuildingData BuildingData
	{
		get
		{
			if(buildingData == null)
			{
				buildingData = BanditsSingleton<BuildingDataManager>.Instance.FindBuilding(BuildingType);
			}
			return buildingData;
		}
	}

	protected SkeletonAnimation Animation
	{
		get
		{
			if(Animations.Count > 0)
			{
				//index 0 always the main animation
				return Animations[0];
			}
			return null;
		}
	}

	public bool IsOpen
	{
		get;
		private set;
	}

	public bool IsHUDVisible
	{
		get;
		private set;
	}

	/// <summary>
	/// Runs before Start, so the controller handlers and the HUD flag are in place before
	/// LoadFromProfile touches the interface.
	/// </summary>
	protected virtual void Awake()
	{
		//register this building
		BuildingManager.AddBuilding(this);
		
		IsOpen = false;
		IsHUDVisible = true;

		contextualTutorial = GetComponent<ContextualTutorial>();

		//map object
		mapObject = GetComponent<MapObject>();
		mapObject.ObjectType = MapObject.Type.Building;

		//building controller
		Controller = GetComponent<BuildingController>();

		//default color
		BuildingColor = 1.0f;

		//set controller handlers
		if(Controller != null)
		{
			Controller.OnModeChanged += HandleModeChanged;
			Controller.OnBuildingActivated += HandleBuildingActivate;
			Controller.OnBuildingOpened += HandleBuildingOpened;
			Controller.OnBuildingClosed += HandleBuildingClosed;
			Controller.OnBuildingZoomIn += HandleBuildingZoomIn;
			Controller.OnBuildingZoomOut += HandleBuildingZoomOut;
		}
	}

	protected virtual void Start()
	{
		if (Scaffolding != null)
		{
			Scaffolding.SetActive(false);
		}
		
		if (Bow != null) 
		{
			Bow.gameObject.SetActive(false);	
		}

		//if this building is working, and has reached the completion time, change rank upgrade rank
		LoadFromProfile();
		
		//needed because load from profile can potentially change the rank of the building
		RefreshCallout();

		//make sure that all animations are set to idle
		ChangeAllAnimations("idle");

		// Subscribed only when the GameManager singleton exists; OnDestroy unsubscribes under the
		// same check.
		if(BanditsSingleton<GameManager>.Initialized)
		{
			BanditsSingleton<GameManager>.Instance.OnServerInfoRefreshed += HandleServerInfoRefreshed;
		}
	}

	protected virtual void OnDestroy()
	{
		if(flashSequence != null)
		{
			HOTween.Kill(flashSequence);
			flashSequence = null;
		}

		if(Controller != null)
		{
			Controller.OnModeChanged -= HandleModeChanged;
			Controller.OnBuildingActivated -= HandleBuildingActivate;
			Controller.OnBuildingOpened -= HandleBuildingOpened;
			Controller.OnBuildingClosed -= HandleBuildingClosed;
			Controller.OnBuildingZoomIn -= HandleBuildingZoomIn;
			Controller.OnBuildingZoomOut -= HandleBuildingZoomOut;
		}

		if(BanditsSingleton<GameManager>.Initialized)
		{
			BanditsSingleton<GameManager>.Instance.OnServerInfoRefreshed -= HandleServerInfoRefreshed;
		}
	}

	private void HandleModeChanged(BuildingController.Mode mode)
	{
		switch(mode)
		{
		case BuildingController.Mode.Default:
			if(flashSequence != null)
			{
				HOTween.Kill(flashSequence);
				flashSequence = null;
			}
			SetAnimationColor(new Color(1f, 1f, 1f));
			BuildingColor = 1;
			break;

		case BuildingController.Mode.Tap:
			// Tap handling subscribes HandleTapComplete, which unsubscribes itself and returns
			// every animation to idle when the tap finishes.
			if(cachedMode == BuildingController.Mode.Default)
			{
				//play tap animation
				Animation.state.Complete += HandleTapComplete;
				ChangeNormalAnimation("tap");
				S13Audio.AudioManager.Instance.PlayAudio("sfx_town_feature_bounce");
			}
			break;

		case BuildingController.Mode.Selected:
			if(flashSequence == null)
			{
				// Loops(-1) repeats forever: BuildingColor fades from 1 to 0.5 and back over two
				// seconds, and each update pushes it into the animation tint through
				// OnBuildingColorChange.
				flashSequence = new Sequence(new SequenceParms().Loops(-1).OnUpdate(OnBuildingColorChange));
				// The tween finds the property by the string "BuildingColor", so renaming the
				// property breaks the flash without a compile error.
				flashSequence.Append(HOTween.To(this, 1f, new TweenParms().Prop("BuildingColor", 0.5f)));
				flashSequence.Append(HOTween.To(this, 1f, new TweenParms().Prop("BuildingColor", 1f)));
				flashSequence.Play();
			}
			break;
		}
		cachedMode = mode;
	}

	private void OnBuildingColorChange()
	{
		SetAnimationColor(new Color(BuildingColor, BuildingColor, BuildingColor));
	}

	private void HandleTapComplete(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		Animation.state.Complete -= HandleTapComplete;
		ChangeAllAnimations("idle");
	}

	private void ChangeNormalAnimation(string animationName)
	{
		ChangeAnimationForList(Animations, animationName);
	}

	private void ChangeAllAnimations(string animationName)
	{
		ChangeAnimationForList(Animations, animationName);
		ChangeAnimationForList(IdleAnimations, animationName);
	}

	/// <summary>
	/// Chooses the rank-specific animation nearest at or below the current rank. Example: name
	/// "idle" at rank 2 tries idleRank2, idleRank1 and idleRank0, then falls back to plain "idle".
	/// </summary>
	private void ChangeAnimationForList(List<SkeletonAnimation> animationList, string animationName)
	{
		for(int i = 0; i < animationList.Count; i++)
		{
			animationList[i].skeleton.SetBonesToSetupPose();
			
			bool foundRankAnimation = false;

			//use the animation for the highest rank available, down to rank 0
			for(int j = Profile.BuildingRank; j >= 0; j--)
			{
				Spine.Animation animationFound = animationList[i].skeleton.data.Animations.Find(x => x.Name.Equals(animationName + "Rank" + j));
				if(animationFound != null)
				{
					animationList[i].AnimationName = animationName + "Rank" + j;
					foundRankAnimation = true;
					break;
				}
			}
			if(foundRankAnimation == false)
			{
				animationList[i].AnimationName = animationName;
			}
		}
	}

	private void SetAnimationColor(Color color)
	{
		for(int i = 0; i < Animations.Count; i++)
		{
			GeneralUtils.SetAnimationColor3(Animations[i].gameObject, color, true);
		}
	}

	/// <summary>
	/// ResumeUpgrade runs before SetBuildingRank because an upgrade that finished while the game
	/// was closed raises Profile.BuildingRank here, and the visuals must use the new rank.
	/// </summary>
	protected virtual void LoadFromProfile()
	{
		// A saved rank above the highest defined upgrade is lowered to that maximum before
		// anything looks up rank data.
		BuildingDataManager.UpgradeData maxUpgrade = BanditsSingleton<BuildingDataManager>.Instance.FindMaxUpgrade(BuildingType);
		if(maxUpgrade != null && Profile.BuildingRank > maxUpgrade.Rank)
		{
			//building rank exceeded maximum
			Profile.BuildingRank = (int)maxUpgrade.Rank;
		}

		//building upgrade time (this is a potential rank upgrader
		ResumeUpgrade();
		ScheduleUpgradeNotification();

		//show bow
		if(Bow != null)
		{
			// The bow reflects the saved flag, so an upgrade finished in an earlier session still
			// waits for the player to untie it.
			Bow.gameObject.SetActive(Profile.BuildingShowBow);
			if(Profile.BuildingShowBow)
			{
				Bow.AnimationName = "idle";
			}
		}

		SetBuildingRank(Profile.BuildingRank);
		if(Controller != null)
		{
			Controller.RefreshRankColliders(Profile.BuildingRank);
		}

		if(OnLoadedFromProfile != null)
		{
			OnLoadedFromProfile(this);
		}
	}

	/// <summary>
	/// Returns true when the building data has no "Obstacle" parameter; otherwise the parameter is
	/// parsed as an obstacle ID, and int.Parse throws if it is not a number.
	/// </summary>
	public bool IsObstacleClear()
	{
		//if building requires an obstacle, update that too
		bool isObstacleClear = true;

		if(BuildingData.Params.ContainsKey("Obstacle"))
		{
			ObstacleDataManager.ObstacleData obstacleData = BanditsSingleton<ObstacleDataManager>.Instance.FindObstacle(int.Parse(BuildingData.Params["Obstacle"]));
			isObstacleClear = BanditsSingleton<PlayerManager>.Instance.IsObstacleUnlock(obstacleData);
		}
		
		return isObstacleClear;
	}

	public void StartUpgrade()
	{
		// Saving right after the time stamp lets an upgrade survive a restart, where
		// LoadFromProfile resumes it.
		Profile.BuildingUpgradeTime = BanditsSingleton<GameManager>.Instance.CurrentTime;
		BanditsSingleton<PlayerManager>.Instance.Save();

		HandleUpgradeStart();

		// With zero elapsed time this shows the progress bar, unless the next rank's Time is zero
		// or less, in which case the upgrade completes at once.
		ResumeUpgrade();
		ScheduleUpgradeNotification();

		//if this is the first time we are repairing cottage or bounty office, we shouldn't show notice
		if(NextUpgradeData.Rank == 1 && (BuildingType.Equals("Cottage") || BuildingType.Equals("BountyOffice")))
		{
			//do nothing
		}
		else if(BanditsSingleton<PlayerManager>.Instance.FindFlag("NotificationPopupComplete") == false && BanditsSingleton<GameManager>.Instance.FindFlag("NotificationPopupSession") == false)
		{
			BanditsSingleton<NotificationPopup>.Instance.SetData(NextUpgradeData);
			BanditsSingleton<NotificationPopup>.Instance.OpenPopup();
		}
	}

	protected virtual void HandleUpgradeStart()
	{
		if(OnUpgradeStart != null)
		{
			OnUpgradeStart(this);
		}
	}

	public void HideUpgrade()
	{
		BuildingInterface.EndProgress();
	}

	public virtual void ResumeUpgrade()
	{
		if(Profile.BuildingUpgradeTime > 0) //started upgrading
		{
			BuildingInterface.HideCallout();
			
			//check progress
			int existingTime = BanditsSingleton<GameManager>.Instance.CurrentTime - Profile.BuildingUpgradeTime;
			// Completes as soon as elapsed time reaches the next rank's Time, whether on load, on
			// ShowInterface or on a server time refresh.
			if(existingTime >= NextUpgradeData.Time)
			{
				//upgrade is done
				UpgradeComplete();
			}
			else
			{
				if(IsHUDVisible == true)
				{
					// Removing before adding keeps exactly one subscription, since ResumeUpgrade
					// is called again from ShowInterface and HandleServerInfoRefreshed.
					BuildingInterface.OnProgressComplete -= UpgradeComplete;
					BuildingInterface.OnProgressComplete += UpgradeComplete;
					BuildingInterface.SetNormalProgress(existingTime, NextUpgradeData.Time, "iconHammer");
				}

				if(Mound != null)
				{
					Mound.gameObject.SetActive(false);
				}

				if(Fence != null)
				{
					Fence.gameObject.SetActive(false);
				}
				
				if(Scaffolding != null)
				{
					Scaffolding.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Called by the progress bar, by ResumeUpgrade and by FinishWork; the upgrade-time guard turns
	/// any call after the first into a no-op, because the first call resets the time to 0.
	/// </summary>
	private void UpgradeComplete()
	{
		BuildingInterface.OnProgressComplete -= UpgradeComplete;

		//only if the building is still upgrading
		if(Profile.BuildingUpgradeTime > 0)
		{
			//update rank
			int newRank = Profile.BuildingRank + 1;
			Profile.BuildingRank = newRank;
			Profile.BuildingUpgradeTime = 0;

			BanditsSingleton<PlayerManager>.Instance.Save();

			SetBuildingRank(newRank);
			if(Controller != null)
			{
				Controller.RefreshRankColliders(newRank);
			}

			//show bow again
			if(Bow != null)
			{
				Bow.gameObject.SetActive(true);
			
				// Clearing the name first means the following assignment is a real change, so the
				// idle animation is applied even if the bow already had "idle" set.
				Bow.AnimationName = string.Empty;
				Bow.AnimationName = "idle";
			}
			Profile.BuildingShowBow = true;

			if(Scaffolding != null)
			{
				Scaffolding.SetActive(false);
			}

			//refresh callout
			RefreshCallout();

			HandleUpgradeComplete();
			HandleWorkComplete();

			//update quest
			if(newRank == 1)
			{
				BanditsSingleton<PlayerManager>.Instance.AddQuestProgress("RepairBuilding", BuildingData.Type, 1);
			}
			
			//quest
			if(newRank == 2)
			{
				BanditsSingleton<PlayerManager>.Instance.AddQuestProgress("UpgradeBuildingToRank", new List<string>{BuildingData.Type.ToString(), newRank.ToString()}, 1);
			}

			UnscheduleUpgradeNotification();
			
			//screen message upgrade completed
			string completeMessage;
			// The repair message takes only the name, while the upgrade message also fills in the
			// "rank" parameter.
			if(newRank == 1)
			{
				//repair message
				completeMessage = I2.Loc.ScriptLocalization.Get("Town/MessageBuildingRepair", false);
			}
			else
			{
				//upgrade message
				completeMessage = I2.Loc.ScriptLocalization.Get("Town/MessageBuildingUpgrade", false);
				completeMessage = BanditsUtils.ParseStringParam(completeMessage, "rank", newRank.ToString());
			}
			completeMessage = BanditsUtils.ParseStringParam(completeMessage, "name", BuildingData.LocalizedName);
			BanditsSingleton<ScreenMessageEffect>.Instance.AddNormalMessage(completeMessage);
		}
	}

	protected virtual void HandleUpgradeComplete()
	{
		if(OnUpgradeComplete != null)
		{
			OnUpgradeComplete(this);
		}
	}

	protected virtual void HandleWorkComplete()
	{
		if(OnWorkComplete != null)
		{
			OnWorkComplete(this);
		}
	}

	/// <summary>
	/// Completes the upgrade at once, whatever the elapsed time, then ends the progress display;
	/// nothing happens when no upgrade is running.
	/// </summary>
	public virtual void FinishWork()
	{
		if(Profile.BuildingUpgradeTime > 0)
		{
			UpgradeComplete();
			
			//indicate the worker has completed his job
			BuildingInterface.EndProgress();
		}
	}

	/// <summary>
	/// At rank 0 the mound shows (half transparent if the required level is not reached), the fence
	/// only when the requirement is met and the lock only when it is not; at higher ranks all three
	/// are hidden.
	/// </summary>
	protected void SetBuildingRank(int newRank)
	{
		UpgradeData = BanditsSingleton<BuildingDataManager>.Instance.FindUpgrade(BuildingType, newRank);
		
		//set ranks skin
		SetAnimationRanks(Animations, newRank);
		SetAnimationRanks(IdleAnimations, newRank);

		if (Mound != null)
		{
			Mound.gameObject.SetActive(newRank == 0);
			if (newRank == 0)
			{
				if (!ReachRequiredLevel)
				{
					GeneralUtils.SetAlpha(Mound, 0.5f, true);
				}
				else
				{
					GeneralUtils.SetAlpha(Mound, 1f, true);
				}
			}
		}

		if(Fence != null)
		{
			Fence.SetActive(newRank == 0 && ReachRequiredLevel);
		}

		if(Lock != null)
		{
			Lock.gameObject.SetActive(newRank == 0 && !ReachRequiredLevel);
		}

		//top position
		Vector2 topPosition = FindPositionForRank(newRank, TopPositions);
		BuildingInterface.Top.transform.SetLocalX(topPosition.x);
		BuildingInterface.Top.transform.SetLocalY(topPosition.y);

		if(Bow != null)
		{
			//bow position
			Vector2 bowPosition = FindPositionForRank(newRank, BowPositions);
			Bow.transform.SetLocalX(bowPosition.x);
			Bow.transform.SetLocalY(bowPosition.y);
		}
	}

	/// <summary>
	/// Lists must be ordered from highest Rank down. Example: entries {Rank 2, (0,3)} and {Rank 0,
	/// (0,1)} at rank 1 return (0,1); no matching entry returns Vector2.zero.
	/// </summary>
	private Vector2 FindPositionForRank(int rank, List<RankPosition> positions)
	{
		//find position for rank
		for(int positionIndex = 0; positionIndex < positions.Count; positionIndex++)
		{
			if(rank >= positions[positionIndex].Rank)
			{
				return positions[positionIndex].Position;
			}
		}
		return Vector2.zero;
	}

	/// <summary>
	/// Uses skin "rank&lt;newRank&gt;" if present; otherwise tries lower numbers in turn and logs
	/// an error when none is found.
	/// </summary>
	private void SetAnimationRanks(List<SkeletonAnimation> animationList, int newRank)
	{
		string rankSkinName = "rank" + newRank;

		for(int i = 0; i < animationList.Count; i++)
		{
			Skin rankSkin = animationList[i].skeleton.Data.Skins.Find(x => x.Name.Equals(rankSkinName));
			if(rankSkin == null)
			{	
				//fall back system, usually a case in construction where we only have rank0 for a bunch of different models
				bool foundSkin = false;
				int j = newRank;
				while(j >= 0)
				{	
					// j drops before the lookup, so the search starts one below newRank. Example:
					// rank 3 missing tries rank2, rank1, rank0 and finally rank-1, which ends the
					// loop.
					j--;
					
					string fallbackSkinName = "rank" + j;
					rankSkin = animationList[i].skeleton.Data.Skins.Find(x => x.Name.Equals(fallbackSkinName));
					if(rankSkin != null)
					{
						animationList[i].skeleton.SetSkin(rankSkin);
						animationList[i].skeleton.SetToSetupPose();

						foundSkin = true;
						break;
					}
				}

				//log if couldn't find a valid skin
				if(!foundSkin)
				{
					DisableLogging.Logger.LogError("Building::SetBuildingRank(int): Could not find skin for building " + gameObject.name + ".");
				}
			}
			else
			{
				animationList[i].skeleton.SetSkin(rankSkin);
				animationList[i].skeleton.SetToSetupPose();

				// Only the exact-match branch refreshes the skeleton immediately; the fallback
				// branch just sets the skin and setup pose.
				animationList[i].skeleton.Update(0);
				animationList[i].Update();
			}
		}
	}

	/// <summary>
	/// TownHall compares the player's town level with the next rank's RequiresLevel, and other
	/// buildings compare the TownHall's rank with it; no next upgrade counts as reached.
	/// </summary>
	public bool ReachRequiredLevel
	{
		get
		{
			if(NextUpgradeData != null)
			{
				return BuildingType.Equals("TownHall") ? BanditsSingleton<PlayerManager>.Instance.TownLevel >= NextUpgradeData.RequiresLevel :
					BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.TownHall.BuildingRank >= NextUpgradeData.RequiresLevel;
			}

			return true;
		}
	}

	public void Refresh()
	{
		RefreshCallout();
		SetBuildingRank(Profile.BuildingRank);
	}

	/// <summary>
	/// Returns true when the bow is pending, when rank 0 can be repaired, or when an upgrade is
	/// available while the HUD is hidden; in every other case it returns false.
	/// </summary>
	public virtual bool RefreshCallout()
	{
		//if player needs to tap the bow, show bow callout
		if(Profile.BuildingShowBow)
		{
			BuildingInterface.ShowCallout("iconFinishedState");
			return true;
		}
		else
		{
			if(Profile.BuildingRank == 0)
			{
				if(ReachRequiredLevel && !IsWorking)
				{
					if(IsHUDVisible)
					{
						BuildingInterface.ShowCallout("iconHammerCallout");
					}
					return true;
				}
				else
				{
					BuildingInterface.HideCallout();
				}
			}
			else
			{
				if(ReachRequiredLevel && !IsWorking && NextUpgradeData != null)
				{
					if(IsHUDVisible)
					{
						BuildingInterface.ShowCallout("iconUpgradeCallout");
					}
					else
					{
						return true;
					}
				}
				else
				{
					BuildingInterface.HideCallout();
				}
			}
		}
		return false;
	}

	public virtual void HandleBuildingActivate()
	{
	}

	protected virtual void HandleBuildingOpened()
	{
		IsOpen = true;
	}

	protected virtual void HandleBuildingClosed()
	{
		IsOpen = false;
	}

	/// <summary>
	/// Pans to the main animation's position plus OpenedDelta, using the OpenZoom level over 0.5.
	/// </summary>
	protected virtual void HandleBuildingZoomIn()
	{
		BanditsSingleton<BuildingMover>.Instance.DisableCamera();
		BanditsSingleton<CameraDrag>.Instance.PanCamera(Animation.gameObject.transform.position + OpenedDelta, OpenZoom, 0.5f);
	}

	protected virtual void HandleBuildingZoomOut()
	{
		BanditsSingleton<BuildingMover>.Instance.EnableCamera();
		BanditsSingleton<BuildingMover>.Instance.AutoKillTweensOnDown();
		BanditsSingleton<CameraDrag>.Instance.ReturnCamera();
	}

	//if this building has something clickable.. 
	public virtual bool CanClick()
	{
		return false;
	}
	
	public virtual bool Collect()
	{
		return false;
	}

	/// <summary>
	/// The HUD flag is set first because RefreshCallout and ResumeUpgrade draw the callout and
	/// progress bar only while it is true.
	/// </summary>
	public virtual void ShowInterface()
	{
		IsHUDVisible = true;
		
		RefreshCallout();

		ResumeUpgrade();
	}

	/// <summary>
	/// While hidden, ResumeUpgrade skips the progress bar, but an upgrade that becomes due still
	/// completes.
	/// </summary>
	public virtual void HideInterface()
	{
		IsHUDVisible = false;

		BuildingInterface.HideCallout();
		HideUpgrade();
	}

	public void ShowRequireLevelNotice()
	{
		if(NextUpgradeData != null)
		{
			if(NoticeText != null)
			{
				//build correct notice
				string text;
				if(BuildingType.Equals("TownHall"))
				{
					text = BanditsUtils.ParseStringParam(I2.Loc.ScriptLocalization.Town.RequiresTownLevel, "level", NextUpgradeData.RequiresLevel.ToString());
				}
				else
				{
					text = BanditsUtils.ParseStringParam(I2.Loc.ScriptLocalization.Town.RequiresTownHall, "rank", NextUpgradeData.RequiresLevel.ToString());
				}

				NoticeText.text = text;
			}
			
			if(Notice != null)
			{
				Notice.StartEffect();
			}
		}
	}

	/// <summary>
	/// The flag is cleared and saved before the tap animation, so the bow stays gone even if the
	/// animation never finishes.
	/// </summary>
	public void UntieBow()
	{
		Profile.BuildingShowBow = false;
		BanditsSingleton<PlayerManager>.Instance.Save();

		RefreshCallout();
		Bow.AnimationName = "tap";
		Bow.state.Complete += HandleBowAnimationComplete;
		S13Audio.AudioManager.Instance.PlayAudio("sfx_repair_building_stop");
		S13Audio.AudioManager.Instance.PlayAudio("sfx_bow_unwraps");

		// The tutorial state is one below the rank; for example, a freshly repaired rank 1
		// activates state 0.
		int state = Profile.BuildingRank - 1;
		if(contextualTutorial != null)
		{
			contextualTutorial.Activate(state);
		}
	}

	/// <summary>
	/// Removes its own subscription so the next UntieBow does not hide the bow twice, then hides
	/// the bow and raises OnBowComplete.
	/// </summary>
	private void HandleBowAnimationComplete(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		Bow.state.Complete -= HandleBowAnimationComplete;
		Bow.gameObject.SetActive(false);
		if(OnBowComplete != null)
		{
			OnBowComplete(this);
		}
	}

	/// <summary>
	/// Schedules only while an upgrade is running and not yet due, replacing any earlier
	/// notification. Example: Time 600 and 300 elapsed give a 300 delay.
	/// </summary>
	private void ScheduleUpgradeNotification()
	{
		if(NextUpgradeData == null)
		{
			return;
		}
		
		if(Profile.BuildingUpgradeTime > 0)
		{
			int existingTime = BanditsSingleton<GameManager>.Instance.CurrentTime - Profile.BuildingUpgradeTime;
			if(existingTime < NextUpgradeData.Time)
			{
				//unschedule existing notification
				UnscheduleUpgradeNotification();

				//local notification
				string message = BuildingData.LocalizedName  + " Rank " + NextUpgradeData.Rank + " Complete!";
				Profile.NotificationID = LGNotificationManager.Instance.ScheduleNotification(message, (int)(NextUpgradeData.Time - existingTime));
			}
		}
	}

	private void UnscheduleUpgradeNotification()
	{
		// Only IDs above zero are treated as a scheduled notification.
		if(Profile.NotificationID > 0)
		{
			LGNotificationManager.Instance.UnscheduleNotification(Profile.NotificationID);
		}
	}

	/// <summary>
	/// A refreshed server time can make a running upgrade due, so progress is checked again.
	/// </summary>
	private void HandleServerInfoRefreshed()
	{
		ResumeUpgrade();
	}
}
