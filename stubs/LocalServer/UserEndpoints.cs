// Stands in for the game server: the player's daily bonus, tasks, tutorial and notifications.
// /user/dailyLogin gives the next day's reward once a day (DailyBonusConfigDM: from the initial
// bonus set, then, once that set is done, the set of the month) and the bonus for the logins in a
// row (ConsecutiveLoginBonusDM); it answers no payload while today's is already claimed.
// /user/claimPlayerTaskReward gives a completed task's rewards once; /tutorial/addTutorialEvent
// records a tutorial step as done; /notification/* clear the notifications named.
using System;
using System.Collections.Generic;
using System.Linq;

public static class UserEndpoints
{
    public static void Register(EndpointTable table)
    {
        table.Add<DefaultRequest>("/user/dailyLogin", DailyLogin);
        table.Add<UserClaimPlayerTaskRewardRequest>("/user/claimPlayerTaskReward", ClaimTask);
        table.Add<TutorialAddTutorialEventRequest>("/tutorial/addTutorialEvent", AddTutorialEvent);
        table.Add<NotificationDismissNotificationRequest>("/notification/dismissNotification", Dismiss);
        table.Add<NotificationAddSeenBannersRequest>("/notification/addSeenBanners", SeenBanners);
    }

    // ---- Daily bonus ----

    private static UserDailyLoginResponse DailyLogin(RequestContext c, DefaultRequest request)
    {
        ServerPlayer player = c.player;
        var response = new UserDailyLoginResponse();
        DailyBonusConfigDM config = c.data.model.dailyBonusConfigDM;
        DailyBonusInfo info = player.profile.dailyBonusInfo;
        long now = player.Now;
        if (config == null || player.profile.basicUserData.level < config.dailyBonusUnlockLevel
            || (info != null && now < info.claimTs + player.DayLength))
        {
            c.note = "nothing to claim";
            response.userProfile = player.TakeChanges();
            return response;
        }

        int streak = info != null && now < info.claimTs + 2 * player.DayLength ? info.streakAmount + 1 : 1;
        int day = (info != null ? info.rewardAmount : 0) + 1;
        bool firstSetEarned = info != null && info.firstSetEarned;
        DailyBonusSetDM set = BonusSet(c.data, firstSetEarned, now);
        if (set != null && set.dailyRewardIds != null && day > set.dailyRewardIds.Length)
        {
            firstSetEarned = true;
            day = 1;
            set = BonusSet(c.data, true, now);
        }

        string given = string.Empty;
        DailyRewardDM reward;
        if (set != null && set.dailyRewardIds != null && day <= set.dailyRewardIds.Length
            && c.data.model.dailyRewardsDM != null && c.data.model.dailyRewardsDM.TryGetValue(set.dailyRewardIds[day - 1], out reward))
        {
            player.Grant(reward.lootId, reward.amount);
            given = reward.id;
        }
        Dictionary<string, ConsecutiveLoginBonusDM> bonuses = c.data.model.consecutiveLoginBonusDM;
        if (bonuses != null && bonuses.Count > 0)
        {
            int inARow = Math.Min(streak, bonuses.Count);
            ConsecutiveLoginBonusDM bonus = bonuses.Values.FirstOrDefault(b => b.loginsInARow == inARow);
            if (bonus != null)
            {
                player.Grant(bonus.lootId, bonus.amount);
                given += (given.Length > 0 ? ", " : string.Empty) + bonus.id;
            }
        }

        info = new DailyBonusInfo();
        info.claimTs = now;
        info.rewardAmount = day;
        info.streakAmount = streak;
        info.firstSetEarned = firstSetEarned;
        player.profile.dailyBonusInfo = info;
        player.Touch(ProfilePart.DailyBonus);

        response.payload = new DailyBonusInfoObject();
        response.payload.claimTs = info.claimTs;
        response.payload.rewardAmount = info.rewardAmount;
        response.payload.streakAmount = info.streakAmount;
        response.payload.firstSetEarned = info.firstSetEarned;
        response.userProfile = player.TakeChanges();
        c.note = "day " + day + ", " + streak + " in a row: " + given;
        return response;
    }

    /// <summary>
    /// The bonus set: the initial one until it is done, then the set that started last before
    /// now (as the client's DailyLoginManager picks it).
    /// </summary>
    private static DailyBonusSetDM BonusSet(ServerGameData data, bool firstSetEarned, long now)
    {
        Dictionary<string, DailyBonusSetDM> sets = data.model.dailyBonusSetsDM;
        if (sets == null || sets.Count == 0)
        {
            return null;
        }
        DailyBonusSetDM initial = null;
        if (data.model.dailyBonusConfigDM != null && data.model.dailyBonusConfigDM.initial_dailyBonusSetId != null)
        {
            sets.TryGetValue(data.model.dailyBonusConfigDM.initial_dailyBonusSetId, out initial);
        }
        if (!firstSetEarned)
        {
            return initial ?? sets.Values.First();
        }
        DailyBonusSetDM current = sets.Values
            .Where(s => !string.IsNullOrEmpty(s.startDate) && TimeUtility.StringToMillisecondsTs(s.startDate) <= now)
            .OrderBy(s => TimeUtility.StringToMillisecondsTs(s.startDate))
            .LastOrDefault();
        return current ?? initial ?? sets.Values.First();
    }

    // ---- Player tasks ----

    private static DefaultResponse ClaimTask(RequestContext c, UserClaimPlayerTaskRewardRequest request)
    {
        ServerPlayer player = c.player;
        PlayerTaskDM task;
        if (request.taskId == null || c.data.model.playerTasksDM == null || !c.data.model.playerTasksDM.TryGetValue(request.taskId, out task))
        {
            throw ServerError.Api("unknown player task " + request.taskId);
        }
        PlayerTaskCategory category = c.data.TaskCategoryOf(task.taskId) ?? PlayerTaskCategory.GLOBAL;
        PlayerTasks tasks = player.TasksOf(category);
        if (tasks.playerTasksCompleted.Contains(task.taskId))
        {
            throw ServerError.Api("player task " + task.taskId + " already claimed");
        }
        if (player.profile.basicUserData.level < task.taskMinLevel)
        {
            throw ServerError.Api("player task " + task.taskId + " needs level " + task.taskMinLevel);
        }
        if (!task.IsComplete(tasks))
        {
            throw ServerError.Api("player task " + task.taskId + " is not complete: " + task.GetProgressAmount(tasks) + "/" + task.eventAmount);
        }
        foreach (TaskRewardDM reward in task.taskRewards ?? new TaskRewardDM[0])
        {
            player.Grant(reward.lootId, reward.lootAmount);
        }
        tasks.playerTasksCompleted = tasks.playerTasksCompleted.Concat(new[] { task.taskId }).ToArray();
        player.Touch(ProfilePart.Tasks);
        c.note = task.taskId + " (" + category + ")";
        return c.Answer();
    }

    // ---- Tutorial ----

    private static DefaultResponse AddTutorialEvent(RequestContext c, TutorialAddTutorialEventRequest request)
    {
        if (string.IsNullOrEmpty(request.tutorialEvent))
        {
            throw ServerError.Api("no tutorial event named");
        }
        var done = new TutorialEvent();
        done.tutorialEventId = request.tutorialEvent;
        done.completedTs = c.player.Now;
        c.player.profile.tutorialEvents[request.tutorialEvent] = done;
        c.player.Touch(ProfilePart.Tutorial);
        c.note = request.tutorialEvent;
        return c.Answer();
    }

    // ---- Notifications ----

    private static DefaultResponse Dismiss(RequestContext c, NotificationDismissNotificationRequest request)
    {
        ServerPlayer player = c.player;
        Notifications n = player.profile.notifications;
        switch (request.type)
        {
            case NotificationType.HERO:
                n.heroNotification = new string[0];
                break;
            case NotificationType.NORMALSTORE:
                n.normalStoreNotification = false;
                break;
            case NotificationType.PROMO:
                n.promoNotifications = new string[0];
                break;
            case NotificationType.REWARD:
                {
                    // The rewards at the indexes sent (those the player collected) are given and
                    // leave the list; none sent gives none.
                    int[] indexes = request.rewardIndexes ?? new int[0];
                    var kept = new List<NotificationReward>();
                    for (int i = 0; i < n.rewardNotification.Length; i++)
                    {
                        NotificationReward reward = n.rewardNotification[i];
                        if (indexes.Contains(i))
                        {
                            player.Grant(reward.lootId, reward.amount);
                        }
                        else
                        {
                            kept.Add(reward);
                        }
                    }
                    n.rewardNotification = kept.ToArray();
                    break;
                }
            default:
                break;
        }
        player.Touch(ProfilePart.Notifications);
        c.note = request.type.ToString();
        return c.Answer();
    }

    private static DefaultResponse SeenBanners(RequestContext c, NotificationAddSeenBannersRequest request)
    {
        Notifications n = c.player.profile.notifications;
        string[] seen = request.bannerIds ?? new string[0];
        n.promoNotifications = n.promoNotifications.Where(id => !seen.Contains(id)).ToArray();
        c.player.Touch(ProfilePart.Notifications);
        c.note = string.Join(", ", seen);
        return c.Answer();
    }
}
