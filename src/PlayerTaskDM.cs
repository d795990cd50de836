/*
 * Describes one player task definition, reads it from and writes it to a Thrift protocol, and
 * checks a player's progress against it. Read fills the public fields and, through the property
 * setters, the Isset flags. Write then uses those flags to decide whether the optional fields are
 * sent. GetProgressAmount maps the task's event kind to one counter of a PlayerTasks record, and
 * IsComplete compares that counter with eventAmount. CanDisplay combines a prerequisite task,
 * event-specific unlocks and the player's level.
 */
using System;
using System.Linq;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;


[Serializable]
public class PlayerTaskDM : TAbstractBase, TBase {
	/// <summary>
	/// Records which optional fields have been assigned; each flag is set by the matching property
	/// setter and never cleared here, so assigning null still marks the field as set.
	/// </summary>
	[Serializable]
	public struct Isset {
		public bool required_playerTaskId;
		public bool eventParam;
		public bool sort;
	}

	public string taskId;
	private string _required_playerTaskId;
	public int taskMinLevel;
	public PlayerTaskEvent playerTaskEvent;
	public int eventAmount;
	private string _eventParam;
	public string taskTitle;
	public string taskDescription;
	private int _sort;

	public TaskRewardDM[] taskRewards;

	public Isset __isset;

	public PlayerTaskDM()
	{
	}

	/// <summary>
	/// Fills only the fields Write always emits; required_playerTaskId, eventParam and sort stay
	/// unset, so Write omits them until their properties are assigned.
	/// </summary>
	public PlayerTaskDM(string taskId, int taskMinLevel, PlayerTaskEvent playerTaskEvent, int eventAmount, string taskTitle, string taskDescription, TaskRewardDM[] taskRewards) : this()
	{
		this.taskId = taskId;
		this.taskMinLevel = taskMinLevel;
		this.playerTaskEvent = playerTaskEvent;
		this.eventAmount = eventAmount;
		this.taskTitle = taskTitle;
		this.taskDescription = taskDescription;
		this.taskRewards = taskRewards;
	}


	/// <summary>
	/// Returns the raw counter for this task's event; a null taskInfo or an event kind without a
	/// case gives 0. The value may exceed eventAmount, so callers that display it clamp it
	/// themselves.
	/// </summary>
	public int GetProgressAmount(PlayerTasks taskInfo)
	{
		if (taskInfo == null)
			return 0;

		switch (playerTaskEvent)
		{
		case PlayerTaskEvent.PLAY_STAGES:
			return GetProgressAmountFromDict(taskInfo.stagesPlayed);

		case PlayerTaskEvent.CLEAR_STAGES:
			return GetProgressAmountFromDict(taskInfo.stagesCompleted);

		case PlayerTaskEvent.PLAY_PVP:
			return taskInfo.pvpPlayed;

		case PlayerTaskEvent.WIN_PVP:
			return taskInfo.pvpWon;

		case PlayerTaskEvent.PROMOTE_HEROES:
			return taskInfo.heroesPromoted;

		case PlayerTaskEvent.RANK_HEROES:
			return taskInfo.heroesRanked;

		case PlayerTaskEvent.LEVEL_HEROES:
			return taskInfo.heroesLeveled;

		case PlayerTaskEvent.RECRUIT_HEROES:
			return taskInfo.heroesRecruited;

		case PlayerTaskEvent.BUY_STORE_OFFERS:
			return GetProgressAmountFromDict(taskInfo.offersBought);

		case PlayerTaskEvent.BUY_TOKEN_OFFERS:
			return taskInfo.tokenOfferBought;

		case PlayerTaskEvent.MAX_WIN_STREAK:
			return taskInfo.maxWinStreak;

		case PlayerTaskEvent.PLAYER_TASKS:
			// Progress here is the number of tasks already claimed in the same record; a null list
			// counts as 0.
			return taskInfo.playerTasksCompleted == null ? 0 : taskInfo.playerTasksCompleted.Length;

		default:
			return 0;
		}
	}


	/// <summary>
	/// With no eventParam the task counts every key, so the values are summed, e.g. {stageA: 2,
	/// stageB: 3} gives 5; with eventParam set only that key's entry is used.
	/// </summary>
	private int GetProgressAmountFromDict(System.Collections.Generic.Dictionary<string, int> dict)
	{
		if (string.IsNullOrEmpty(eventParam))
		{
			int output = 0;
			foreach (var val in dict.Values)
				output += val;

			return output;
		}

		return dict.TryGetValue(eventParam);
	}

	/// <summary>
	/// With a null taskInfo progress is 0, so the task counts as complete only when eventAmount is
	/// 0 or less.
	/// </summary>
	public bool IsComplete(PlayerTasks taskInfo)
	{
		return GetProgressAmount(taskInfo) >= eventAmount;
	}

	public bool IsClaimed(PlayerTasks taskInfo)
	{
		return taskInfo != null && taskInfo.playerTasksCompleted != null && taskInfo.playerTasksCompleted.Any(t => t == taskId);
	}

	/// <summary>
	/// Checks run in order: a named prerequisite must exist and be claimed in the same taskInfo,
	/// then stage and store tasks must pass their unlock gate, and finally the player's level must
	/// reach taskMinLevel; any failed check hides the task.
	/// </summary>
	public bool CanDisplay(PlayerTasks taskInfo)
	{
		if (!string.IsNullOrEmpty(required_playerTaskId))
		{
			PlayerTaskDM requiredTask = ClientDataModel.current.playerTasksDM.TryGetValue(required_playerTaskId);
			if (requiredTask == null)
			{
				Log.Warning("Player task {0} requires the non existing task {1}", taskId, required_playerTaskId);
			}

			// A missing prerequisite is logged above and still hides the task, so an unknown id in
			// the data makes the task invisible rather than ungated.
			if (requiredTask == null || (!requiredTask.IsClaimed(taskInfo)))
			{
				return false;
			}
		}

		int playerLevel = Singleton<UserProfileManager>.instance.userProfile.basicUserData.level;
		switch (playerTaskEvent)
		{
		case PlayerTaskEvent.PLAY_STAGES:
		case PlayerTaskEvent.CLEAR_STAGES:
			// A stage task tied to one stage is hidden until that stage is unblocked; a task
			// counting all stages has no such gate.
			if (!string.IsNullOrEmpty(eventParam) && !Singleton<MissionProgressManager>.instance.IsStageUnblocked(eventParam))
			{
				return false;
			}
			break;

		case PlayerTaskEvent.BUY_STORE_OFFERS:
			if (playerLevel < ClientDataModel.current.generalConfigDM.storeUnlockLevel)
			{
				return false;
			}
			break;

		case PlayerTaskEvent.BUY_TOKEN_OFFERS:
			if (playerLevel < ClientDataModel.current.generalConfigDM.tokenStoreUnlockLevel)
			{
				return false;
			}
			break;
		}

		return playerLevel >= taskMinLevel;
	}


	public string required_playerTaskId
	{
		get
		{
			return this._required_playerTaskId;
		}
		set
		{
			// Setting the flag here means Write will emit this field whenever the stored value is
			// non-null.
			this.__isset.required_playerTaskId = true;
			this._required_playerTaskId = value;
		}
	}

	public string eventParam
	{
		get
		{
			return this._eventParam;
		}
		set
		{
			this.__isset.eventParam = true;
			this._eventParam = value;
		}
	}

	public int sort
	{
		get
		{
			return this._sort;
		}
		set
		{
			// Write has no null or value check for sort, so assigning any value, including 0,
			// makes Write emit field 10.
			this.__isset.sort = true;
			this._sort = value;
		}
	}

	public void Read(TProtocol iprot)
	{
		iprot.ReadStructBegin();
		// Reads fields until the Stop marker; a known id with an unexpected wire type, or an
		// unknown id, is skipped so the rest of the struct still parses.
		for (;;)
		{
			TField tfield = iprot.ReadFieldBegin();
			if (tfield.Type == TType.Stop)
			{
				break;
			}
			switch (tfield.ID)
			{
			case 1:
				if (tfield.Type == TType.String)
				{
					this.taskId = iprot.ReadString();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 2:
				if (tfield.Type == TType.String)
				{
					// Assigned through the property so the Isset flag records that the field
					// arrived on the wire.
					this.required_playerTaskId = iprot.ReadString();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 3:
				if (tfield.Type == TType.I32)
				{
					this.taskMinLevel = iprot.ReadI32();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 4:
				if (tfield.Type == TType.I32)
				{
					this.playerTaskEvent = (PlayerTaskEvent)iprot.ReadI32();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 5:
				if (tfield.Type == TType.I32)
				{
					this.eventAmount = iprot.ReadI32();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 6:
				if (tfield.Type == TType.String)
				{
					this.eventParam = iprot.ReadString();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 7:
				if (tfield.Type == TType.String)
				{
					this.taskTitle = iprot.ReadString();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 8:
				if (tfield.Type == TType.String)
				{
					this.taskDescription = iprot.ReadString();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 9:
				if (tfield.Type == TType.List)
				{
					TList tlist = iprot.ReadListBegin();
					// The array is sized from the list header, and each element is read in place
					// by TaskRewardDM.Read.
					this.taskRewards = new TaskRewardDM[tlist.Count];
					for (int i = 0; i < tlist.Count; i++)
					{
						this.taskRewards[i] = new TaskRewardDM();
						this.taskRewards[i].Read(iprot);
					}
					iprot.ReadListEnd();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			case 10:
				if (tfield.Type == TType.I32)
				{
					this.sort = iprot.ReadI32();
				}
				else
				{
					TProtocolUtil.Skip(iprot, tfield.Type);
				}
				break;
			default:
				TProtocolUtil.Skip(iprot, tfield.Type);
				break;
			}
			iprot.ReadFieldEnd();
		}
		iprot.ReadStructEnd();
	}

	public void Write(TProtocol oprot)
	{
		TStruct struc = new TStruct("PlayerTaskDM");
		oprot.WriteStructBegin(struc);
		TField field = default(TField);
		field.Name = "taskId";
		field.Type = TType.String;
		field.ID = 1;
		oprot.WriteFieldBegin(field);
		oprot.WriteString(this.taskId);
		oprot.WriteFieldEnd();
		// Optional string fields need both the flag and a non-null value; a field assigned null is
		// left out instead of written.
		if (this.required_playerTaskId != null && this.__isset.required_playerTaskId)
		{
			field.Name = "required_playerTaskId";
			field.Type = TType.String;
			field.ID = 2;
			oprot.WriteFieldBegin(field);
			oprot.WriteString(this.required_playerTaskId);
			oprot.WriteFieldEnd();
		}
		field.Name = "taskMinLevel";
		field.Type = TType.I32;
		field.ID = 3;
		oprot.WriteFieldBegin(field);
		oprot.WriteI32(this.taskMinLevel);
		oprot.WriteFieldEnd();
		field.Name = "playerTaskEvent";
		field.Type = TType.I32;
		field.ID = 4;
		oprot.WriteFieldBegin(field);
		oprot.WriteI32((int)this.playerTaskEvent);
		oprot.WriteFieldEnd();
		field.Name = "eventAmount";
		field.Type = TType.I32;
		field.ID = 5;
		oprot.WriteFieldBegin(field);
		oprot.WriteI32(this.eventAmount);
		oprot.WriteFieldEnd();
		if (this.eventParam != null && this.__isset.eventParam)
		{
			field.Name = "eventParam";
			field.Type = TType.String;
			field.ID = 6;
			oprot.WriteFieldBegin(field);
			oprot.WriteString(this.eventParam);
			oprot.WriteFieldEnd();
		}
		field.Name = "taskTitle";
		field.Type = TType.String;
		field.ID = 7;
		oprot.WriteFieldBegin(field);
		oprot.WriteString(this.taskTitle);
		oprot.WriteFieldEnd();
		field.Name = "taskDescription";
		field.Type = TType.String;
		field.ID = 8;
		oprot.WriteFieldBegin(field);
		oprot.WriteString(this.taskDescription);
		oprot.WriteFieldEnd();
		field.Name = "taskRewards";
		field.Type = TType.List;
		field.ID = 9;
		oprot.WriteFieldBegin(field);
		oprot.WriteListBegin(new TList(TType.Struct, this.taskRewards.Length));
		foreach (TaskRewardDM elem in this.taskRewards)
		{
			elem.Write(oprot);
		}
		oprot.WriteListEnd();
		oprot.WriteFieldEnd();
		if (this.__isset.sort)
		{
			field.Name = "sort";
			field.Type = TType.I32;
			field.ID = 10;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(this.sort);
			oprot.WriteFieldEnd();
		}
		oprot.WriteFieldStop();
		oprot.WriteStructEnd();
	}
}
