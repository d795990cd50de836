/*
 * Drives the computer side of a battle by repeatedly drawing a mood, then drawing an action
 * weighted by that mood's configured chances, and carrying the action out through the CPU Player.
 * Init waits for the level to start, creates a chance entry per configured mood and scores each
 * mood from the Player's battle totals. It then starts two coroutines that run side by side. Think
 * acts every timeToThink seconds and from time to time rescores and redraws the mood.
 * CPUHandicapLoop raises the CPU resource cap on a timed schedule. Mood and action draws use the
 * same roulette over weights sorted from highest to lowest.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Entity_Logic;



public class IA : DisposableSingleton<IA>
{
    Player cpuPlayer;
    /// <summary>
    /// One non-negative score per mood, written by UpdateMoodChances and read as roulette weights
    /// by UpdateMood; its keys are added once in InitMoodChances.
    /// </summary>
    Dictionary<IAMood, float> moodsChances = new Dictionary<IAMood, float>();

    /// <summary>
    /// Seconds of MiniGameRealTime waited between actions in Think, and also the amount added to
    /// timeSinceLastMoodChange each round.
    /// </summary>
    float timeToThink = 0.25f;
    /// <summary>
    /// Seconds after the last rescore at which a mood change becomes all but certain; before that,
    /// each round changes mood with probability elapsed / timeToChangeMood.
    /// </summary>
    float timeToChangeMood = 3;

    /// <summary>
    /// Keeps the enum's default value until the first UpdateMood draw, because Init only scores the
    /// moods.
    /// </summary>
    IAMood _currentMood;
    public IAMood currentMood { get { return _currentMood; } }
    float timeSinceLastMoodChange;

    /// <summary>
    /// Runs as a coroutine; cpuPlayer stays null until the level reaches STARTED, so nothing that
    /// reads it may run before this finishes.
    /// </summary>
    public IEnumerator Init(Player player)
    {
        // Polls once per frame and relies on LevelStatus values being ordered, so that every state
        // before STARTED compares lower.
        while (DisposableSingleton<LevelManager>.instance.status < LevelManager.LevelStatus.STARTED)
        { yield return null; }

        cpuPlayer = player;

        // The keys must exist before UpdateMoodChances writes them by indexer and before
        // UpdateMood reads them.
        InitMoodChances();

        UpdateMoodChances();
        // Think stops when the level ends, while CPUHandicapLoop stops after its last schedule
        // entry.
        StartCoroutine(Think());
        StartCoroutine(CPUHandicapLoop());
    }

    bool logging = false;

    /// <summary>
    /// indexedMoods is static and is filled only while empty, so it is built once and reused by
    /// later battles. moodsChances belongs to this instance, and Dictionary.Add throws on a
    /// repeated key. This must therefore run once per instance, and every moodsDM entry must have a
    /// distinct mood.
    /// </summary>
    public void InitMoodChances()
    {
        if (ClientDataModel.indexedMoods.Count == 0)
        {
            foreach (KeyValuePair<string, IAMoodDM> kv in ClientDataModel.current.moodsDM)
            {
                ClientDataModel.indexedMoods.Add(kv.Value.iAMood, kv.Value);
            }
        }

        foreach (KeyValuePair<string, IAMoodDM> kv in ClientDataModel.current.moodsDM)
        {
            moodsChances.Add(kv.Value.iAMood, 0);
        }
    }

    /// <summary>
    /// Scores every configured mood from the current battle state, using that mood's w, x, y and z
    /// divisors from moodsDM. Each score is clamped at zero, and the mood timer is then reset.
    /// Moods not present in moodsDM keep their previous score.
    /// </summary>
    public void UpdateMoodChances()
    {
        foreach (KeyValuePair<string, IAMoodDM> kv in ClientDataModel.current.moodsDM)
        {
            if (kv.Value.iAMood == IAMood.BUILDER)
            {
				int maxHeroCost = cpuPlayer.MaxHeroCost();
                int rescource_cap = cpuPlayer.resourceController.resourceCapDM.cap;
                float current_resources = cpuPlayer.currentResources;
                float distance = cpuPlayer.DistanceToClosestEnemy();
                // Enemy damage per second relative to this side's total HP, tower included.
                float recource = (cpuPlayer.GetTotalEnemyDPS() / cpuPlayer.GetTotalHP());

                // Builder score = (maxCost - cap)^2 / w - (cap - current) / x + 0.1 * distance / y
                // - ratio / z. Example with every divisor 1, maxCost 5, cap 10, current 4,
                // distance 20 and ratio 0.5: 25 - 6 + 2 - 0.5 = 20.5.
                float chance = (float)(maxHeroCost - rescource_cap) * (maxHeroCost - rescource_cap) / kv.Value.w - (float)(rescource_cap - current_resources) / kv.Value.x + 0.1f * distance / kv.Value.y - recource / kv.Value.z;
                // A negative score becomes 0, so it cannot subtract from the roulette total in
                // UpdateMood.
                chance = chance > 0 ? chance : 0;

                moodsChances[IAMood.BUILDER] = chance;

                if (logging)
                {
                    Log.Warning("-----------");
                    Log.Warning("Builder");
                    Log.Warning("h " + maxHeroCost);
                    Log.Warning("c " + rescource_cap);
                    Log.Warning("a " + current_resources);
                    Log.Warning("d " + distance);
                    Log.Warning("r " + recource);
                    Log.Warning("w " + kv.Value.w);
                    Log.Warning("x " + kv.Value.x);
                    Log.Warning("y " + kv.Value.y);
                    Log.Warning("z " + kv.Value.z);
                    Log.Warning("chance " + chance);
                    Log.Warning("-----------");
                }
            }

            if (kv.Value.iAMood == IAMood.DEFENDER)
            {
                float distance = cpuPlayer.DistanceToClosestEnemy();


				float enemyTotalDPS = cpuPlayer.GetTotalEnemyDPS();
				float cpuTotalHP = cpuPlayer.GetTotalHP();

				float recource = (enemyTotalDPS / cpuTotalHP);

                // Defender score = w - 0.1 * distance / x + ratio / y, so a nearer enemy and more
                // enemy pressure both raise it. Example with w 5, x 1, y 1, distance 30 and ratio
                // 0.5: 5 - 3 + 0.5 = 2.5.
                float chance = kv.Value.w - 0.1f * distance / kv.Value.x + recource / kv.Value.y;
                chance = chance > 0 ? chance : 0;

                moodsChances[IAMood.DEFENDER] = chance;

                if (logging)
                {
                    Log.Warning("-----------");
                    Log.Warning("Defender");
                    Log.Warning("d " + distance);
                    Log.Warning("e " + recource);
                    Log.Warning("w " + kv.Value.w);
                    Log.Warning("x " + kv.Value.x);
                    Log.Warning("y " + kv.Value.y);
                    Log.Warning("chance " + chance);
                    Log.Warning("-----------");
                }
            }

            if (kv.Value.iAMood == IAMood.PUSHER)
            {
                int rescource_cap = cpuPlayer.resourceController.resourceCapDM.cap;
				// 1 only when the current amount equals the cap exactly; any other amount gives 0.
				int offence_mode = cpuPlayer.resourceController.resourceCapDM.cap == cpuPlayer.resourceController.currentResourceAmount ? 1 : 0;
				float distance = cpuPlayer.DistanceToClosestEnemy();

				// Pusher score rises with the cap, with being exactly at the cap, and with enemy
				// distance. With no enemies the distance is 200000, so the last term alone is
				// 20000 / y and tends to dominate.
				float chance = rescource_cap / kv.Value.w + offence_mode / kv.Value.x + 0.1f * distance / kv.Value.y;
                chance = chance > 0 ? chance : 0;

                moodsChances[IAMood.PUSHER] = chance;

                if (logging)
                {
                    Log.Warning("-----------");
                    Log.Warning("Pusher");
                    Log.Warning("m " + offence_mode);
                    Log.Warning("c " + rescource_cap);
                    Log.Warning("d " + distance);
                    Log.Warning("w " + kv.Value.w);
                    Log.Warning("x " + kv.Value.x);
                    Log.Warning("y " + kv.Value.y);
                    Log.Warning("chance " + chance);
                    Log.Warning("-----------");
                }
            }

            if (kv.Value.iAMood == IAMood.STARTER)
            {
                // Starter is scored 0 here, so it takes no share of the roulette while any other
                // mood scores above 0.
                moodsChances[IAMood.STARTER] = 0;
            }

            if (kv.Value.iAMood == IAMood.STRUGGLER)
            {
                float distance = cpuPlayer.DistanceToClosestEnemy();
				float recource = (cpuPlayer.GetTotalEnemyDPS() / cpuPlayer.GetTotalHP());
				// Adds a 1 / z bonus while the CPU is already in DEFENDER mood.
				float mood = _currentMood == IAMood.DEFENDER ? 1 : 0;

                // Same shape as Defender plus that bonus; e.g. w 5, x 1, y 1, z 2, distance 30,
                // ratio 0.5 while defending gives 5 - 3 + 0.5 + 0.5 = 3.
                float chance = kv.Value.w - 0.1f * distance / kv.Value.x + recource / kv.Value.y + mood / kv.Value.z;
                chance = chance > 0 ? chance : 0;

                moodsChances[IAMood.STRUGGLER] = chance;

                if (logging)
                {
                    Log.Warning("-----------");
                    Log.Warning("Struggler");
                    Log.Warning("u " + mood);
                    Log.Warning("d " + distance);
                    Log.Warning("e " + recource);
                    Log.Warning("w " + kv.Value.w);
                    Log.Warning("x " + kv.Value.x);
                    Log.Warning("y " + kv.Value.y);
                    Log.Warning("z " + kv.Value.z);
                    Log.Warning("chance " + chance);
                    Log.Warning("-----------");
                }

            }

            if (kv.Value.iAMood == IAMood.SWEEPER)
            {
                float distance = cpuPlayer.DistanceToClosestEnemy();
				// This side's damage per second relative to the enemy's total HP, tower included.
				float dps = cpuPlayer.GetTotalDPS() / cpuPlayer.GetTotalEnemyHP();
				// Adds a 1 / y bonus while the CPU is already in PUSHER mood.
				float mood = _currentMood == IAMood.PUSHER ? 1 : 0;

				// Sweeper score = (0.1 * distance)^2 / w + ratio / x + bonus / y. The squared term
				// makes it climb quickly with distance: 10 units gives 1 / w, while 100 units
				// gives 100 / w.
				float chance = 0.1f * distance * (0.1f * distance) / kv.Value.w + dps / kv.Value.x + mood / kv.Value.y;
                chance = chance > 0 ? chance : 0;

                moodsChances[IAMood.SWEEPER] = chance;

                if (logging)
                {
                    Log.Warning("-----------");
                    Log.Warning("Sweeper");
                    Log.Warning("u " + mood);
                    Log.Warning("d " + distance);
                    Log.Warning("e " + dps);
                    Log.Warning("w " + kv.Value.w);
                    Log.Warning("x " + kv.Value.x);
                    Log.Warning("y " + kv.Value.y);
                    Log.Warning("chance " + chance);
                    Log.Warning("-----------");
                }
            }
        }

        // Restarts the probability ramp in Think after every rescore.
        timeSinceLastMoodChange = 0;
    }

    /// <summary>
    /// Roulette draw over moodsChances. The weights are sorted highest first, and a uniform value
    /// in [0, total] is walked down the list, subtracting each weight until the value falls inside
    /// one. Example with scores A 3 and B 1: the total is 4, a draw of 3.5 skips A (3.5 is not
    /// below 3) and leaves 0.5, and 0.5 &lt; 1 picks B.
    /// </summary>
    void UpdateMood()
    {
        float totalChance = 0;

        List<KeyValuePair<IAMood, float>> moodChances = new List<KeyValuePair<IAMood, float>>();
        foreach (KeyValuePair<IAMood, float> kv in moodsChances)
        {
            totalChance += kv.Value;
            moodChances.Add(kv);
        }

        moodChances.Sort((KeyValuePair<IAMood, float> a, KeyValuePair<IAMood, float> b) =>
        {
            if (a.Value > b.Value)
            { return -1; }
            if (a.Value < b.Value)
            { return 1; }
            return 0;
        }
        );

        float rand = UnityEngine.Random.value * totalChance;

        for (int i = 0; i < moodChances.Count; ++i)
        {
            if (rand < moodChances[i].Value)
            {
                _currentMood = moodChances[i].Key;
                return;
            }

            rand -= moodChances[i].Value;
        }
        // Reached when the draw equals the total exactly or every score is 0, and then takes the
        // last, lowest-weighted entry.
        _currentMood = moodChances[moodChances.Count - 1].Key;
    }

    /// <summary>
    /// Same roulette as UpdateMood, but over the action chances listed for the current mood in
    /// indexedMoods.
    /// </summary>
    IAAction GetAction()
    {
        float totalChance = 0;

        List<KeyValuePair<IAAction, float>> actionChances = new List<KeyValuePair<IAAction, float>>();

        foreach (IAActionDM action in ClientDataModel.indexedMoods[_currentMood].actions)
        {
            totalChance += action.chance;
            actionChances.Add(new KeyValuePair<IAAction, float>(action.iAAction, action.chance));
        }

        actionChances.Sort((KeyValuePair<IAAction, float> a, KeyValuePair<IAAction, float> b) =>
        {
            if (a.Value > b.Value)
            { return -1; }
            if (a.Value < b.Value)
            { return 1; }
            return 0;
        }
        );

        float rand = UnityEngine.Random.value * totalChance;

        for (int i = 0; i < actionChances.Count; ++i)
        {
            if (rand < actionChances[i].Value)
            {
                return actionChances[i].Key;
            }

            rand -= actionChances[i].Value;
        }
        // Returned when no action was drawn, e.g. all chances are 0 or the draw lands exactly on
        // the total; PerformAction then handles it in its default branch.
        return IAAction.WAIT_ENERGY;
    }

    /// <summary>
    /// Each deploy branch scans only deck entries whose currentCoolDown is 0, picks one by that
    /// branch's rule, and spawns it only if CanUseResoruces allows its cost. The picked card's
    /// cooldown is then set from its definition, so later scans skip it while currentCoolDown is
    /// non-zero.
    /// </summary>
    void PerformAction(IAAction action)
    {
        switch (action)
        {
            case IAAction.DEPLOY_HP:
            {
                DeckCharacter highestHPCharacter = null;

                foreach (DeckCharacter ch in cpuPlayer.deck)
                {
                    if (ch.currentCoolDown == 0)
                    {
                        if (highestHPCharacter == null)
                        {
                            highestHPCharacter = ch;
                        }
                        else
                        {
                            // Higher hp wins; equal hp goes to the lower batteryCost, and a full
                            // tie keeps the earlier card.
                            if (highestHPCharacter.characterDefinition.hp < ch.characterDefinition.hp)
                            {
                                highestHPCharacter = ch;
                            }
                            else
                            {
                                if (highestHPCharacter.characterDefinition.hp == ch.characterDefinition.hp && highestHPCharacter.characterDefinition.batteryCost > ch.characterDefinition.batteryCost)
                                {
                                    highestHPCharacter = ch;
                                }
                            }
                        }
                    }
                }

                // Affordability is checked before spawning, so an unaffordable pick spends no
                // resources and gets no cooldown.
                if (highestHPCharacter != null && cpuPlayer.CanUseResoruces(highestHPCharacter.characterDefinition.batteryCost))
                {
                    cpuPlayer.SpawnCharacterEntity(highestHPCharacter.characterDefinition);
                    highestHPCharacter.currentCoolDown = highestHPCharacter.characterDefinition.cooldown;
                }
                break;
            }

            case IAAction.DEPLOY_DPS:
            {
                DeckCharacter highestDPSCharacter = null;

                foreach (DeckCharacter ch in cpuPlayer.deck)
                {
                    if (ch.currentCoolDown == 0)
                    {
                        if (highestDPSCharacter == null)
                        {
                            highestDPSCharacter = ch;
                        }
                        else
                        {
                            // Same rule as DEPLOY_HP but on dps: higher dps wins, equal dps goes
                            // to the cheaper card, and a full tie keeps the earlier card.
                            if (highestDPSCharacter.characterDefinition.dps < ch.characterDefinition.dps)
                            {
                                highestDPSCharacter = ch;
                            }
                            else
                            {
                                if (highestDPSCharacter.characterDefinition.dps == ch.characterDefinition.dps && highestDPSCharacter.characterDefinition.batteryCost > ch.characterDefinition.batteryCost)
                                {
                                    highestDPSCharacter = ch;
                                }
                            }
                        }
                    }
                }

                if (highestDPSCharacter != null && cpuPlayer.CanUseResoruces(highestDPSCharacter.characterDefinition.batteryCost))
                {
                    cpuPlayer.SpawnCharacterEntity(highestDPSCharacter.characterDefinition);
                    highestDPSCharacter.currentCoolDown = highestDPSCharacter.characterDefinition.cooldown;
                }
                break;
            }

            case IAAction.DEPLOY_CHEAP:
            {
                DeckCharacter cheapestCharacter = null;

                foreach (DeckCharacter ch in cpuPlayer.deck)
                {
                    if (ch.currentCoolDown == 0)
                    {
                        if (cheapestCharacter == null)
                        {
                            cheapestCharacter = ch;
                        }
                        else
                        {
                            // Only a strictly cheaper card replaces the pick, so among equal costs
                            // the first card in deck order is kept.
                            if (cheapestCharacter.characterDefinition.batteryCost > ch.characterDefinition.batteryCost)
                            {
                                cheapestCharacter = ch;
                            }
                        }
                    }
                }

                if (cheapestCharacter != null && cpuPlayer.CanUseResoruces(cheapestCharacter.characterDefinition.batteryCost))
                {
                    cpuPlayer.SpawnCharacterEntity(cheapestCharacter.characterDefinition);
                    cheapestCharacter.currentCoolDown = cheapestCharacter.characterDefinition.cooldown;
                }

                break;
            }

            case IAAction.CHEAP_BALANCE:
            {
                DeckCharacter cheapestBALANCEDPSActiveCharacter = null;

                foreach (DeckCharacter ch in cpuPlayer.deck)
                {
                    if (ch.characterDefinition.characterDM.characterClass == CharacterClass.BALANCE && ch.currentCoolDown == 0)
                    {
                        // Keeps the current pick only when the new card costs more, so the result
                        // is the cheapest BALANCE card and equal costs move the pick to the later
                        // card. CHEAP_DAMAGE, CHEAP_RUNNER and CHEAP_TANK apply the same rule to
                        // their class.
                        cheapestBALANCEDPSActiveCharacter = cheapestBALANCEDPSActiveCharacter != null && ch.characterDefinition.batteryCost > cheapestBALANCEDPSActiveCharacter.characterDefinition.batteryCost ? cheapestBALANCEDPSActiveCharacter : ch;
                    }
                }

                if (cheapestBALANCEDPSActiveCharacter != null && cpuPlayer.CanUseResoruces(cheapestBALANCEDPSActiveCharacter.characterDefinition.batteryCost))
                {
                    cpuPlayer.SpawnCharacterEntity(cheapestBALANCEDPSActiveCharacter.characterDefinition);
                    cheapestBALANCEDPSActiveCharacter.currentCoolDown = cheapestBALANCEDPSActiveCharacter.characterDefinition.cooldown;
                }

                break;
            }

            case IAAction.CHEAP_DAMAGE:
            {
                DeckCharacter cheapestDAMAGECharacter = null;

                foreach (DeckCharacter ch in cpuPlayer.deck)
                {
                    if (ch.characterDefinition.characterDM.characterClass == CharacterClass.DAMAGE && ch.currentCoolDown == 0)
                    {
                        cheapestDAMAGECharacter = cheapestDAMAGECharacter != null && ch.characterDefinition.batteryCost > cheapestDAMAGECharacter.characterDefinition.batteryCost ? cheapestDAMAGECharacter : ch;
                    }
                }

                if (cheapestDAMAGECharacter != null && cpuPlayer.CanUseResoruces(cheapestDAMAGECharacter.characterDefinition.batteryCost))
                {
                    cpuPlayer.SpawnCharacterEntity(cheapestDAMAGECharacter.characterDefinition);
                    cheapestDAMAGECharacter.currentCoolDown = cheapestDAMAGECharacter.characterDefinition.cooldown;
                }

                break;
            }

            case IAAction.CHEAP_RUNNER:
            {
                DeckCharacter cheapestRUNNERCharacter = null;

                foreach (DeckCharacter ch in cpuPlayer.deck)
                {
                    if (ch.characterDefinition.characterDM.characterClass == CharacterClass.RUNNER && ch.currentCoolDown == 0)
                    {
                        cheapestRUNNERCharacter = cheapestRUNNERCharacter != null && ch.characterDefinition.batteryCost > cheapestRUNNERCharacter.characterDefinition.batteryCost ? cheapestRUNNERCharacter : ch;
                    }
                }

                if (cheapestRUNNERCharacter != null && cpuPlayer.CanUseResoruces(cheapestRUNNERCharacter.characterDefinition.batteryCost))
                {
                    cpuPlayer.SpawnCharacterEntity(cheapestRUNNERCharacter.characterDefinition);
                    cheapestRUNNERCharacter.currentCoolDown = cheapestRUNNERCharacter.characterDefinition.cooldown;
                }

                break;
            }

            case IAAction.CHEAP_TANK:
            {
                DeckCharacter cheapestTANKCharacter = null;

                foreach (DeckCharacter ch in cpuPlayer.deck)
                {
                    if (ch.characterDefinition.characterDM.characterClass == CharacterClass.TANK && ch.currentCoolDown == 0)
                    {
                        cheapestTANKCharacter = cheapestTANKCharacter != null && ch.characterDefinition.batteryCost > cheapestTANKCharacter.characterDefinition.batteryCost ? cheapestTANKCharacter : ch;
                    }
                }

                if (cheapestTANKCharacter != null && cpuPlayer.CanUseResoruces(cheapestTANKCharacter.characterDefinition.batteryCost))
                {
                    cpuPlayer.SpawnCharacterEntity(cheapestTANKCharacter.characterDefinition);
                    cheapestTANKCharacter.currentCoolDown = cheapestTANKCharacter.characterDefinition.cooldown;
                }

                break;
            }

            case IAAction.GOOD_BALANCE:
            {
                DeckCharacter highestBALANCEDPSActiveCharacter = null;

                foreach (DeckCharacter ch in cpuPlayer.deck)
                {
                    if (ch.characterDefinition.characterDM.characterClass == CharacterClass.BALANCE && ch.currentCoolDown == 0)
                    {
                        // Keeps the current pick only when the new card costs less, so the BALANCE
                        // card with the highest batteryCost is chosen, the later one on ties.
                        // GOOD_DAMAGE, GOOD_RUNNER and GOOD_TANK do the same for their class.
                        highestBALANCEDPSActiveCharacter = highestBALANCEDPSActiveCharacter != null && ch.characterDefinition.batteryCost < highestBALANCEDPSActiveCharacter.characterDefinition.batteryCost ? highestBALANCEDPSActiveCharacter : ch;
                    }
                }

                if (highestBALANCEDPSActiveCharacter != null && cpuPlayer.CanUseResoruces(highestBALANCEDPSActiveCharacter.characterDefinition.batteryCost))
                {
                    cpuPlayer.SpawnCharacterEntity(highestBALANCEDPSActiveCharacter.characterDefinition);
                    highestBALANCEDPSActiveCharacter.currentCoolDown = highestBALANCEDPSActiveCharacter.characterDefinition.cooldown;
                }

                break;
            }

            case IAAction.GOOD_DAMAGE:
            {
                DeckCharacter highestDAMAGECharacter = null;

                foreach (DeckCharacter ch in cpuPlayer.deck)
                {
                    if (ch.characterDefinition.characterDM.characterClass == CharacterClass.DAMAGE && ch.currentCoolDown == 0)
                    {
                        highestDAMAGECharacter = highestDAMAGECharacter != null && ch.characterDefinition.batteryCost < highestDAMAGECharacter.characterDefinition.batteryCost ? highestDAMAGECharacter : ch;
                    }
                }

                if (highestDAMAGECharacter != null && cpuPlayer.CanUseResoruces(highestDAMAGECharacter.characterDefinition.batteryCost))
                {
                    cpuPlayer.SpawnCharacterEntity(highestDAMAGECharacter.characterDefinition);
                    highestDAMAGECharacter.currentCoolDown = highestDAMAGECharacter.characterDefinition.cooldown;
                }
                break;
            }

            case IAAction.GOOD_RUNNER:
            {
                DeckCharacter highestRUNNERCharacter = null;

                foreach (DeckCharacter ch in cpuPlayer.deck)
                {
                    if (ch.characterDefinition.characterDM.characterClass == CharacterClass.RUNNER && ch.currentCoolDown == 0)
                    {
                        highestRUNNERCharacter = highestRUNNERCharacter != null && ch.characterDefinition.batteryCost < highestRUNNERCharacter.characterDefinition.batteryCost ? highestRUNNERCharacter : ch;
                    }
                }

                if (highestRUNNERCharacter != null && cpuPlayer.CanUseResoruces(highestRUNNERCharacter.characterDefinition.batteryCost))
                {
                    cpuPlayer.SpawnCharacterEntity(highestRUNNERCharacter.characterDefinition);
                    highestRUNNERCharacter.currentCoolDown = highestRUNNERCharacter.characterDefinition.cooldown;
                }
                break;
            }

            case IAAction.GOOD_TANK:
            {
                DeckCharacter highestTANKCharacter = null;

                foreach (DeckCharacter ch in cpuPlayer.deck)
                {
                    if (ch.characterDefinition.characterDM.characterClass == CharacterClass.TANK && ch.currentCoolDown == 0)
                    {
                        highestTANKCharacter = highestTANKCharacter != null && ch.characterDefinition.batteryCost < highestTANKCharacter.characterDefinition.batteryCost ? highestTANKCharacter : ch;
                    }
                }

                if (highestTANKCharacter != null && cpuPlayer.CanUseResoruces(highestTANKCharacter.characterDefinition.batteryCost))
                {
                    cpuPlayer.SpawnCharacterEntity(highestTANKCharacter.characterDefinition);
                    highestTANKCharacter.currentCoolDown = highestTANKCharacter.characterDefinition.cooldown;
                }
                break;
            }

            // Covers every action without its own case, WAIT_ENERGY included. The cap is raised
            // only once resources have reached it; otherwise the round passes with no effect.
            default:
            {
                if (cpuPlayer.currentResources >= cpuPlayer.resourceController.resourceCapDM.cap)
                { cpuPlayer.resourceController.UpgradeResourceCap(); }
                break;
            }
        }
    }


    /// <summary>
    /// Main decision loop, running one round per timeToThink seconds until the level status is
    /// ENDED.
    /// </summary>
    IEnumerator Think()
    {
        while (gameObject != null)
        {
            if (DisposableSingleton<LevelManager>.instance.status == LevelManager.LevelStatus.ENDED)
            { yield break; }

            IAAction action = GetAction();
            MiniGameDebugUILogic.instance.UpdatePerformAction(action);
            // Snapshot taken before acting so the debug UI can show what the action spent; a rise
            // or no change is not reported.
            float resources = cpuPlayer.currentResources;

            PerformAction(action);
            if (cpuPlayer.currentResources < resources)
            { MiniGameDebugUILogic.instance.UpdateLastResourceCost((int)(resources - cpuPlayer.currentResources), action); }

            // Waits in MiniGameRealTime rather than frame time, and the loop resumes only after
            // that wait ends.
            yield return StartCoroutine(Singleton<MiniGameRealTime>.instance.Wait(timeToThink));

            timeSinceLastMoodChange += timeToThink;

            // The chance of a mood change grows with the time since the last rescore. With
            // timeToThink 0.25 and timeToChangeMood 3, the first round has a 0.25 / 3 ≈ 8% chance,
            // and after 12 rounds the ratio reaches 1. UpdateMoodChances then resets the timer.
            if (UnityEngine.Random.value < timeSinceLastMoodChange / timeToChangeMood)
            {
                UpdateMoodChances();
                UpdateMood();
            }
        }
    }

    /// <summary>
    /// Returns null when indexedMoods has no entry for the current mood; MinigamePower checks for
    /// that null before reporting.
    /// </summary>
    public IAMoodDM GetCurrentMoodDM()
    {
        IAMoodDM mood;

        if (ClientDataModel.indexedMoods.TryGetValue(_currentMood, out mood))
        {
            return mood;
        }

        return null;
    }

    /// <summary>
    /// Applies the iaHandicaps schedule in order. For entries 1 through Count, it waits that
    /// entry's second value and then raises the cap upgradeAmount times. Entries are addressed from
    /// 1, not 0.
    /// </summary>
    public IEnumerator CPUHandicapLoop()
    {
        int currentIndex = 1;
        int numberofkeys = ClientDataModel.iaHandicaps.Count;

        while (currentIndex < numberofkeys + 1)
        {

            // If no MiniGameRealTime instance exists, the entry's upgrades are applied at once
            // with no wait.
            if (Singleton<MiniGameRealTime>.instance != null)
            { yield return StartCoroutine(Singleton<MiniGameRealTime>.instance.Wait(ClientDataModel.iaHandicaps[currentIndex].second)); }

            // This loop does no resource check of its own, unlike the default branch of
            // PerformAction.
            for (int i = 0; i < ClientDataModel.iaHandicaps[currentIndex].upgradeAmount; ++i)
            {
				cpuPlayer.resourceController.ForceUpgradeResourceCap();
			}

            currentIndex++;
        }
    }

}
