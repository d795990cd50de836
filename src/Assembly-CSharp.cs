/*
 * Holds a tower's static data record, which is serialised with the Thrift field protocol, and the
 * in-battle tower entity built from the player's matching TowerDefinition. TowerDM reads and
 * writes its fields by numeric Thrift id, and it looks up ownership and the skill id through the
 * current user profile and ClientDataModel.current. TowerEntity expects a fixed setup order:
 * Configure stores the definition and hit points, ConfigureTransform places and scales the tower
 * and starts a coroutine that waits for the configured flag, and LoadAssets then builds the visual
 * prefab and a pool of deploy particles. During play, damage, healing, attack, deploy and death
 * each set the status field and the skeleton animation, and the HP bar is refreshed from currentHp
 * over baseMaxHp.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// Data record for one tower type. Read and Write map each member to a fixed Thrift field id
/// (towerId 1, towerName 2, hp 4 through sortIndex 16), while the owned, towerDefinition and
/// skillId properties work out runtime state on every access rather than caching it.
/// </summary>
[Serializable]
public class TowerDM : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
    /// <summary>
    /// Neither Read nor Write handles this field, so it stays unset after deserialisation; skillId
    /// needs it for towers the player does not own, where it reads towerUpgradeDataIds[0].
    /// </summary>
    public TowerUpgradeSetDM upgradeSet;
    public string towerId;
    public string towerName;
    public int hp;
    public int power;
    public string assetPath;
    public int bundleId;
    /// <summary>
    /// Stored as float but carried on the wire as a Thrift double: Read narrows it with a cast and
    /// Write widens it back.
    /// </summary>
    public float towerSize;
    public string sfxTowerId;
    public string iconAssetPath;
    public int iconAssetBundleId;
    public string towerDescription;
    public bool availableForPlayer;
    public string towerGrowthSetId;
    public string towerUpgradeSetId;
    public int sortIndex;

    /// <summary>
    /// Leaves every field at its default, so fields absent from a stream later passed to Read keep
    /// null, zero or false.
    /// </summary>
    public TowerDM() {
    }
    
    /// <summary>
    /// Chains to the empty constructor and copies each argument to the field of the same name;
    /// upgradeSet is not among them.
    /// </summary>
    public TowerDM(string towerId, string towerName, int hp, int power, string assetPath, int bundleId, float towerSize, string sfxTowerId, string iconAssetPath, int iconAssetBundleId, string towerDescription, bool availableForPlayer, string towerGrowthSetId, string towerUpgradeSetId, int sortIndex) : this() {
        this.towerId = towerId;
        this.towerName = towerName;
        this.hp = hp;
        this.power = power;
        this.assetPath = assetPath;
        this.bundleId = bundleId;
        this.towerSize = towerSize;
        this.sfxTowerId = sfxTowerId;
        this.iconAssetPath = iconAssetPath;
        this.iconAssetBundleId = iconAssetBundleId;
        this.towerDescription = towerDescription;
        this.availableForPlayer = availableForPlayer;
        this.towerGrowthSetId = towerGrowthSetId;
        this.towerUpgradeSetId = towerUpgradeSetId;
        this.sortIndex = sortIndex;
    }

    /// <summary>
    /// True when the current user profile holds a TowerDefinition whose towerId matches; false when
    /// there is no profile or no match.
    /// </summary>
    public bool owned
    {
        get
        {
            return this.towerDefinition != null;
        }
    }

    /// <summary>
    /// Searches the profile's ownedTowers values on every access and returns the first definition
    /// with this towerId, or null; when several match, only the first in dictionary enumeration
    /// order is used.
    /// </summary>
    public TowerDefinition towerDefinition
    {
        get
        {
            UserProfile profile = Singleton<UserProfileManager>.instance.userProfile;
            if (profile == null)
            {
                return null;
            }
            return profile.ownedTowers.Values.Where(i => i.towerId == this.towerId).FirstOrDefault();
        }
    }

    /// <summary>
    /// Owned towers take the skill from their own definition's upgrade data; unowned towers fall
    /// back to the first upgrade-data id of upgradeSet, looked up in
    /// ClientDataModel.current.towerUpgradeDataDM.
    /// </summary>
    public string skillId
    {
        get
        {
            // On the owned path the profile search runs twice, once inside owned and again for
            // towerDefinition.
            if (this.owned)
            {
                return this.towerDefinition.upgradeDataDM.skillId;
            }
            TowerUpgradeDataDM upgradeData = ClientDataModel.current.towerUpgradeDataDM[this.upgradeSet.towerUpgradeDataIds[0]];
            return upgradeData.skillId;
        }
    }
    
    /// <summary>
    /// Reads fields until a Stop marker, matching each one by id and expected wire type. A field
    /// with a known id but a different type, or with an unknown id, is skipped with
    /// TProtocolUtil.Skip, so the member keeps its previous value and the stream stays aligned for
    /// the next field.
    /// </summary>
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
        Thrift.Protocol.TField field;
        iprot.ReadStructBegin();
        while (true)
        {
            field = iprot.ReadFieldBegin();
            if (field.Type == Thrift.Protocol.TType.Stop) { 
                break;
            }
            switch (field.ID)
            {
                case 1:
                    if (field.Type == Thrift.Protocol.TType.String) {
                        towerId = iprot.ReadString();
                    } else { 
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 2:
                    if (field.Type == Thrift.Protocol.TType.String) {
                        towerName = iprot.ReadString();
                    } else { 
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 4:
                    if (field.Type == Thrift.Protocol.TType.I32) {
                        hp = iprot.ReadI32();
                    } else { 
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 5:
                    if (field.Type == Thrift.Protocol.TType.I32) {
                        power = iprot.ReadI32();
                    } else { 
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 6:
                    if (field.Type == Thrift.Protocol.TType.String) {
                        assetPath = iprot.ReadString();
                    } else { 
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 7:
                    if (field.Type == Thrift.Protocol.TType.I32) {
                        bundleId = iprot.ReadI32();
                    } else { 
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 8:
                    // Example: a wire value of 1.25 becomes towerSize 1.25f; values finer than
                    // float precision are rounded by the cast.
                    if (field.Type == Thrift.Protocol.TType.Double) {
                        towerSize = (float)iprot.ReadDouble();
                    } else { 
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 9:
                    if (field.Type == Thrift.Protocol.TType.String) {
                        sfxTowerId = iprot.ReadString();
                    } else { 
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 10:
                    if (field.Type == Thrift.Protocol.TType.String) {
                        iconAssetPath = iprot.ReadString();
                    } else { 
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 11:
                    if (field.Type == Thrift.Protocol.TType.I32) {
                        iconAssetBundleId = iprot.ReadI32();
                    } else { 
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 12:
                    if (field.Type == Thrift.Protocol.TType.String) {
                        towerDescription = iprot.ReadString();
                    } else { 
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 13:
                    if (field.Type == Thrift.Protocol.TType.Bool) {
                        availableForPlayer = iprot.ReadBool();
                    } else { 
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 14:
                    if (field.Type == Thrift.Protocol.TType.String) {
                        towerGrowthSetId = iprot.ReadString();
                    } else { 
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 15:
                    if (field.Type == Thrift.Protocol.TType.String) {
                        towerUpgradeSetId = iprot.ReadString();
                    } else { 
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                case 16:
                    if (field.Type == Thrift.Protocol.TType.I32) {
                        sortIndex = iprot.ReadI32();
                    } else { 
                        Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    }
                    break;
                default: 
                    Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                    break;
            }
            // Called after every field, including skipped ones, so the protocol's field framing
            // stays balanced.
            iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
    }

    /// <summary>
    /// Writes every field on each call in ascending id order, then a Stop marker; a single TField
    /// instance is reused, with its name, type and id overwritten before each WriteFieldBegin.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
        Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("TowerDM");
        oprot.WriteStructBegin(struc);
        Thrift.Protocol.TField field = new Thrift.Protocol.TField();
        {
            field.Name = "towerId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(towerId);
            oprot.WriteFieldEnd();
        }
        {
            field.Name = "towerName";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(towerName);
            oprot.WriteFieldEnd();
        }
        {
            field.Name = "hp";
            field.Type = Thrift.Protocol.TType.I32;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(hp);
            oprot.WriteFieldEnd();
        }
        {
            field.Name = "power";
            field.Type = Thrift.Protocol.TType.I32;
            field.ID = 5;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(power);
            oprot.WriteFieldEnd();
        }
        {
            field.Name = "assetPath";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 6;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(assetPath);
            oprot.WriteFieldEnd();
        }
        {
            field.Name = "bundleId";
            field.Type = Thrift.Protocol.TType.I32;
            field.ID = 7;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(bundleId);
            oprot.WriteFieldEnd();
        }
        {
            field.Name = "towerSize";
            field.Type = Thrift.Protocol.TType.Double;
            field.ID = 8;
            oprot.WriteFieldBegin(field);
            // Widened to double to match the Double type declared for field 8, the reverse of the
            // narrowing cast in Read.
            oprot.WriteDouble(towerSize);
            oprot.WriteFieldEnd();
        }
        {
            field.Name = "sfxTowerId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 9;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(sfxTowerId);
            oprot.WriteFieldEnd();
        }
        {
            field.Name = "iconAssetPath";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 10;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(iconAssetPath);
            oprot.WriteFieldEnd();
        }
        {
            field.Name = "iconAssetBundleId";
            field.Type = Thrift.Protocol.TType.I32;
            field.ID = 11;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(iconAssetBundleId);
            oprot.WriteFieldEnd();
        }
        {
            field.Name = "towerDescription";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 12;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(towerDescription);
            oprot.WriteFieldEnd();
        }
        {
            field.Name = "availableForPlayer";
            field.Type = Thrift.Protocol.TType.Bool;
            field.ID = 13;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(availableForPlayer);
            oprot.WriteFieldEnd();
        }
        {
            field.Name = "towerGrowthSetId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 14;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(towerGrowthSetId);
            oprot.WriteFieldEnd();
        }
        {
            field.Name = "towerUpgradeSetId";
            field.Type = Thrift.Protocol.TType.String;
            field.ID = 15;
            oprot.WriteFieldBegin(field);
            oprot.WriteString(towerUpgradeSetId);
            oprot.WriteFieldEnd();
        }
        {
            field.Name = "sortIndex";
            field.Type = Thrift.Protocol.TType.I32;
            field.ID = 16;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(sortIndex);
            oprot.WriteFieldEnd();
        }
        // This Stop marker is what ends the while loop in Read.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
    }
}

/// <summary>
/// Battle entity for a tower, built on the Entity base class's status, skAnim, team and hit-point
/// members. Hit points and sizes come from towerDefinition, so Configure must run before
/// ConfigureTransform, LoadAssets or any damage.
/// </summary>
public class TowerEntity : Entity
{
    /// <summary>
    /// Waits one frame at a time until CommonConfigureActions has set configured. It then marks the
    /// skeleton animation as in gameplay when a MinigameManager instance exists, and enters the
    /// idle animation.
    /// </summary>
    private IEnumerator TowerStartCoroutine()
    {
        while (!this.configured)
        {
            yield return null;
        }
        if (this.skAnim != null)
        {
            this.skAnim.instanceInGameplay = DisposableSingleton<MinigameManager>.instance != null;
        }
        this.ResetTowerStatus();
        this.StartIddleAnimation();
        yield break;
    }

    /// <summary>
    /// Builds the Skill component first, then waits for its behaviour's assets; callers must run it
    /// as a coroutine for the asset load to finish.
    /// </summary>
    public IEnumerator SetSkill()
    {
        this.SetTowerSkill();
        yield return base.StartCoroutine(this.towerSkill.behaviour.LoadAssets());
        yield break;
    }

    /// <summary>
    /// Leaves a skill state: a living tower returns to Idle and restarts the looping idle
    /// animation, while a dead one is left as it is.
    /// </summary>
    public override void CancelSkillState()
    {
        if (this.isDead)
        {
            return;
        }
        this.Idle();
        this.StartIddleAnimation();
    }

    /// <summary>
    /// The base configuration runs first. towerDefinition must be assigned before currentHp,
    /// because baseMaxHp reads towerDefinition.hp.
    /// </summary>
    public override void Configure(TowerDefinition def, Team team)
    {
        base.Configure(def, team);
        this.towerDefinition = def;
        this.currentHp = this.baseMaxHp;
        this.CommonConfigureActions();
    }

    /// <summary>
    /// rangeDetector is set to 1 by 1 here, and ConfigureTransform later reconfigures it to 2 by 2.
    /// HERO towers get collider layer 12; every other team gets 14.
    /// </summary>
    private void CommonConfigureActions()
    {
        this.rangeDetector.Configure(this, 1f, 1f);
        this.mainCollider.gameObject.layer = ((this.team != Team.HERO) ? 14 : 12);
        ClientDataModel.current.sfxTowerDM.TryGetValue(this.towerDefinition.towerDM.sfxTowerId, out this.sfxTowerDM);
        if (this.sfxTowerDM == null)
        {
            // configured is still set when the sound lookup fails, so setup continues with a null
            // sfxTowerDM.
            Log.Error("Wrong sfxTowerId! Cannot find the right sfxTower DM!", new object[0]);
        }
        this.configured = true;
    }

    public void ConfigureHPBar(TowerHpBarController hpBarObj)
    {
      this.hpBar = hpBarObj;
    }

    /// <summary>
    /// Each call adds a new Skill component to the GameObject. The skill id goes through
    /// TowerDM.skillId, so it depends on the current user profile; if
    /// ClientDataModel.current.skillsDM has no entry for it, Init is skipped and the component
    /// keeps only its entity, team and power.
    /// </summary>
    public void SetTowerSkill()
    {
      this.towerSkill = base.gameObject.AddComponent<Skill>();
      this.towerSkill.interacterEntity = this;
      this.towerSkill.casterTeam = this.team;
      this.towerSkill.power = this.power;
      SkillDM sk = Extensions.TryGetValue<SkillDM>(
          ClientDataModel.current.skillsDM, this.towerDefinition.towerDM.skillId
      );
      if (sk == null) {
          return;
      }
      this.towerSkill.Init(sk);
    }

    /// <summary>
    /// Takes over a placeholder transform: the tower adopts the placeholder's parent, local
    /// position and name, and the placeholder is then destroyed at once. Call this after Configure,
    /// since scale and collider size read towerDefinition.towerDM.towerSize.
    /// </summary>
    public void ConfigureTransform(Transform tTransform, Transform spawnPoint)
    {
        base.transform.SetParent(tTransform.parent);
        this.rangeDetector.Configure(this, 2f, 2f);
        // HERO towers are mirrored on x: a towerSize of 1.5 gives scale (-1.5, 1.5, 1) for HERO
        // and (1.5, 1.5, 1) for any other team.
        base.transform.localScale = new Vector3(((this.team != Team.HERO) ? 1f : -1f) * this.towerDefinition.towerDM.towerSize, this.towerDefinition.towerDM.towerSize, 1f);
        base.transform.localPosition = new Vector3(tTransform.localPosition.x, tTransform.localPosition.y, tTransform.localPosition.z);
        base.transform.name = tTransform.name;
        UnityEngine.Object.DestroyImmediate(tTransform.gameObject);
        this.SpPointTransform = spawnPoint;
        // Moves the spawn point 200 units, +x for HERO and -x for other teams; each call moves it
        // again from its current position.
        this.SpPointTransform.localPosition = new Vector3(this.SpPointTransform.localPosition.x + ((this.team != Team.HERO) ? -1f : 1f) * 200f, this.SpPointTransform.localPosition.y, this.SpPointTransform.localPosition.z);
        this.mainCollider.gameObject.layer = ((this.team != global::Team.HERO) ? 14 : 12);
        // With TOWER_COLLIDER_PROPORTION at 0.1, a towerSize of 1.5 gives a 0.15 by 0.15 collider.
        this.mainCollider.size = new Vector2(TowerEntity.TOWER_COLLIDER_PROPORTION * this.towerDefinition.towerDM.towerSize, TowerEntity.TOWER_COLLIDER_PROPORTION * this.towerDefinition.towerDM.towerSize);
        // Started last, so the start routine sees the final transform and collider.
        base.StartCoroutine(this.TowerStartCoroutine());
    }

    public Transform SpPointTransform
    {
        get
        {
            return this.spPointTransform;
        }
        set
        {
            this.spPointTransform = value;
        }
    }

    /// <summary>
    /// Both values are read through towerDefinition on every access rather than copied at
    /// configuration.
    /// </summary>
    public override int basePower
    {
        get
        {
            return this.towerDefinition.pow;
        }
    }

    public override int baseMaxHp
    {
        get
        {
            return this.towerDefinition.hp;
        }
    }

    /// <summary>
    /// A bundleId of -1 selects Resources.Load, which takes the path without its ".prefab"
    /// extension; any other id loads through an asset bundle. Either way the prefab ends up under
    /// assetsContainer at the local origin with unit scale, and then the cannon data and the deploy
    /// particle pool are prepared, in that order.
    /// </summary>
    public IEnumerator LoadAssets()
    {
        if (this.towerDefinition.towerDM.bundleId == -1)
        {
            Log.Debug(string.Format("Instantiate from resources for prefab {0}", this.towerDefinition.towerDM.assetPath), new object[0]);
            GameObject resource = Resources.Load(this.towerDefinition.towerDM.assetPath.Replace(".prefab", string.Empty), typeof(GameObject)) as GameObject;
            GameObject go = UnityEngine.Object.Instantiate(resource, Vector3.zero, Quaternion.identity) as GameObject;
            Vector3 scale = go.transform.localScale;
            go.transform.SetParent(this.assetsContainer);
            go.transform.localScale = scale;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
        }
        else
        {
            yield return base.StartCoroutine(this.LoadTowerPrefabFromAB(this.towerDefinition.towerDM.assetPath, this.towerDefinition.towerDM.bundleId));
        }
        yield return base.StartCoroutine(this.GetCannonTipAndHeightFromEntityAsset());
        yield return base.StartCoroutine(this.LoadDeployParticles());
        yield return null;
        yield break;
    }

    /// <summary>
    /// A temporary GameObject hosts the PrefabProxy that loads the bundle asset; once the loaded
    /// prefab sits under assetsContainer, the holder is destroyed.
    /// </summary>
    private IEnumerator LoadTowerPrefabFromAB(string prefabName, int bundleId)
    {
        GameObject prefabProxy = new GameObject();
        PrefabProxy pProxyComponent = prefabProxy.AddComponent<PrefabProxy>();
        yield return base.StartCoroutine(pProxyComponent.ChangeAssetCoroutine(prefabName, bundleId, -1, true));
        pProxyComponent.Prefab.transform.SetParent(this.assetsContainer);
        pProxyComponent.Prefab.transform.localScale = Vector3.one;
        pProxyComponent.Prefab.transform.localPosition = Vector3.zero;
        UnityEngine.Object.Destroy(prefabProxy);
        yield return null;
        yield break;
    }

    /// <summary>
    /// Builds a pool of maxVal inactive particle instances on the Minigame layer, parented to the
    /// tower. TowerDeployParticles indexes into this array, so this must finish before the first
    /// DeployAnim.
    /// </summary>
    private IEnumerator LoadDeployParticles()
    {
        GameObject deployPartRes = Resources.Load(this.pathToSpawnParticle, typeof(GameObject)) as GameObject;
        this.deployParticlePrefabArr = new GameObject[this.maxVal];
        for (int i = 0; i < this.maxVal; i++)
        {
            this.deployParticlePrefabArr[i] = (UnityEngine.Object.Instantiate(deployPartRes, Vector3.zero, Quaternion.identity) as GameObject);
            this.deployParticlePrefabArr[i].layer = LayerMask.NameToLayer("Minigame");
            this.deployParticlePrefabArr[i].SetActive(false);
            this.deployParticlePrefabArr[i].transform.SetParent(base.transform);
            this.deployParticlePrefabArr[i].transform.name = "SpawnParticle";
        }
        yield return null;
        yield break;
    }

    public void ResetTowerStatus()
    {
    }

    /// <summary>
    /// Does nothing once the tower is dying or dead, so a coroutine that finishes late cannot
    /// restart the idle loop after death.
    /// </summary>
    private void StartIddleAnimation()
    {
        if (this.status == Entity.EntityStatus.DYING || this.status == Entity.EntityStatus.DEAD)
        {
            return;
        }
        this.status = Entity.EntityStatus.IDLE;
        this.skAnim.AnimationName = null;
        this.skAnim.loop = true;
        this.skAnim.AnimationName = EntityAnimation.idle_01.ToString();
    }

    /// <summary>
    /// The hit reaction starts only when the tower is not attacking: the first hit sets a 0.5 s
    /// window and starts BeingAttackedCoroutine, and each further hit during that window adds
    /// another 0.5 s. The damage is then scaled by damageReceivedFactor and rounded up; for
    /// example, 10 at a factor of 1.25 gives 12.5, which is applied and shown as 13.
    /// </summary>
    public override void ReceiveDamage(int attackDamage)
    {
        if (this.status != Entity.EntityStatus.ATTACKING)
        {
            if (this.accumulatedBeingAttackTime <= 0f)
            {
                this.accumulatedBeingAttackTime = 0.5f;
                base.StartCoroutine(this.BeingAttackedCoroutine());
            }
            else
            {
                this.accumulatedBeingAttackTime += 0.5f;
            }
        }
        Singleton<AudioFactory>.instance.PlaySfx(this.sfxTowerDM.getHit_soundAssetsId);
        attackDamage = ((float)attackDamage * this.damageReceivedFactor).CeilToInt();
        this.currentHp -= attackDamage;
        // Hit points are clamped at zero: a tower with 5 hp taking 13 drops to -8, which is stored
        // as 0 and then triggers Die.
        this.currentHp = ((this.currentHp >= 0) ? this.currentHp : 0);
        this.RefreshHpBar();
        this.ShowCombatText((float)attackDamage, MinigameNumberStat.NumberStatType.DAMAGE);
        if (this.currentHp <= 0)
        {
            this.Die();
        }
    }

    /// <summary>
    /// Shows currentHp as a percentage of base max HP; for example, 30 of 120 gives 25.
    /// </summary>
    private void RefreshHpBar()
    {
        this.hpBar.setHpBarPercentage(((float)this.currentHp / (float)this.baseMaxHp * 100f));
    }

    /// <summary>
    /// The popup always shows the requested amount, even when the cap limits the actual gain.
    /// </summary>
    public override void ReceiveHeal(int amount)
    {
        base.ReceiveHeal(amount);
        // Healing is capped at baseMaxHp here, so the bar percentage does not pass 100.
        this.currentHp = Mathf.Min(this.currentHp + amount, this.baseMaxHp);
        this.RefreshHpBar();
        this.ShowCombatText((float)amount, MinigameNumberStat.NumberStatType.HEAL);
    }

    /// <summary>
    /// A DEFAULT type is resolved by team: ENEMY towers show it as HEAL and any other team as
    /// DAMAGE. The text object comes from the MinigameManager pool. It is shifted up to 30 units
    /// left or right and raised by towerSize plus 200, with both offsets scaled by twice the
    /// foreground x scale; at a scale of 0.5 and towerSize 1.5 it rises 201.5 units.
    /// </summary>
    protected override void ShowCombatText(float amount, MinigameNumberStat.NumberStatType numberStatType)
    {
        if (numberStatType == MinigameNumberStat.NumberStatType.DEFAULT)
        {
            numberStatType = ((this.team != Team.ENEMY) ? MinigameNumberStat.NumberStatType.DAMAGE : MinigameNumberStat.NumberStatType.HEAL);
        }
        MinigameNumberStat mns = DisposableSingleton<MinigameManager>.instance.minigameNumberStatPool.Get();
        mns.transform.position = base.transform.position;
        Vector3 variance = Vector3.right * UnityEngine.Random.Range(-30f, 30f) * DisposableSingleton<LevelManager>.instance.transformReferences.ForegroundElementsTransform.localScale.x * 2f;
        mns.transform.position += variance;
        mns.transform.position += (Vector3.up * this.towerDefinition.towerDM.towerSize + Vector3.up * 200f) * DisposableSingleton<LevelManager>.instance.transformReferences.ForegroundElementsTransform.localScale.x * 2f;
        mns.Trigger(amount.ToString(), numberStatType);
    }

    /// <summary>
    /// Exits with no change if the tower is dead, dying or attacking. Otherwise it plays the
    /// looping damage animation and counts accumulatedBeingAttackTime down by Time.deltaTime each
    /// frame, so extra hits from ReceiveDamage lengthen the reaction; when the count reaches zero
    /// it returns to idle.
    /// </summary>
    private IEnumerator BeingAttackedCoroutine()
    {
        if (this.status == Entity.EntityStatus.DEAD || this.status == Entity.EntityStatus.DYING || this.status == Entity.EntityStatus.ATTACKING)
        {
            yield break;
        }
        this.status = Entity.EntityStatus.UNDER_ATTACK;
        this.skAnim.loop = true;
        this.skAnim.AnimationName = EntityAnimation.damage_01.ToString();
        while (this.accumulatedBeingAttackTime > 0f)
        {
            this.accumulatedBeingAttackTime -= Time.deltaTime;
            yield return null;
        }
        this.StartIddleAnimation();
        yield break;
    }

    /// <summary>
    /// Runs at most once, because the DYING/DEAD guard stops repeat calls. An enemy tower's death
    /// kills all enemies and notifies loot, while a hero tower's death kills all heroes. Status
    /// stays DYING while those calls run and becomes DEAD before the owning player is told.
    /// </summary>
    public override void Die()
    {
        if (this.status == Entity.EntityStatus.DYING || this.status == Entity.EntityStatus.DEAD)
        {
            return;
        }
        this.status = Entity.EntityStatus.DYING;
        if (this.team == Team.ENEMY)
        {
            DisposableSingleton<SpawnManager>.instance.KillAllEnemies();
            DisposableSingleton<LootManager>.instance.NotifiyEnemyTowerDeath(this);
        }
        else if (this.team == Team.HERO)
        {
            DisposableSingleton<SpawnManager>.instance.KillAllHeroes();
        }
        this.currentHp = 0;
        this.RefreshHpBar();
        Singleton<AudioFactory>.instance.PlaySfx("SND1302");
        this.skAnim.loop = false;
        this.skAnim.AnimationName = EntityAnimation.death_01.ToString();
        this.status = Entity.EntityStatus.DEAD;
        if (this.team == Team.HERO)
        {
            DisposableSingleton<LevelManager>.instance.heroPlayer.TowerDestroyed();
        }
        else
        {
            DisposableSingleton<LevelManager>.instance.enemyPlayer.TowerDestroyed();
        }
    }

    private IEnumerator DeathSounds()
    {
        yield break;
    }

    public void DeployAnim()
    {
        base.StartCoroutine(this.TowerDeployParticles());
    }

    /// <summary>
    /// Stops any running TowerAttack, waits one frame, then restarts it. Both calls use the string
    /// overloads, because Unity's StopCoroutine by name only stops coroutines that were started by
    /// name.
    /// </summary>
    public IEnumerator AttackAnim()
    {
        base.StopCoroutine("TowerAttack");
        yield return null;
        base.StartCoroutine("TowerAttack");
        yield break;
    }

    /// <summary>
    /// Waits for the attack clip's duration, counted in MiniGameRealTime's deltaTime rather than
    /// Time.deltaTime, then returns to idle unless the tower died in the meantime.
    /// </summary>
    private IEnumerator TowerAttack()
    {
        this.status = Entity.EntityStatus.ATTACKING;
        this.skAnim.AnimationName = null;
        this.skAnim.loop = false;
        this.skAnim.AnimationName = EntityAnimation.attack_01.ToString();
        float timeToWait = this.skAnim.state.GetCurrent(0).Animation.Duration;
        float currentCount = 0f;
        while (currentCount < timeToWait)
        {
            currentCount += Singleton<MiniGameRealTime>.instance.deltaTime;
            yield return null;
        }
        if (this.status != Entity.EntityStatus.DYING && this.status != Entity.EntityStatus.DEAD)
        {
            this.StartIddleAnimation();
        }
        yield break;
    }

    /// <summary>
    /// Starts only from IDLE or UNDER_ATTACK. It holds DEPLOY for one second of minigame time while
    /// playing idle_01 once, then returns to the looping idle.
    /// </summary>
    private IEnumerator TowerDeploy()
    {
        if (this.status == Entity.EntityStatus.IDLE || this.status == Entity.EntityStatus.UNDER_ATTACK)
        {
            this.status = Entity.EntityStatus.DEPLOY;
            this.skAnim.loop = false;
            this.skAnim.AnimationName = EntityAnimation.idle_01.ToString();
            yield return base.StartCoroutine(Singleton<MiniGameRealTime>.instance.Wait(1f));
            this.StartIddleAnimation();
        }
        yield break;
    }

    /// <summary>
    /// Uses the pooled particles in turn. The first time an instance is used, it is moved under the
    /// spawn point with a fixed scale and offset.
    /// </summary>
    private IEnumerator TowerDeployParticles()
    {
        if (this.deployParticlePrefabArr[this.spawnParticleIndex].transform.parent != this.spPointTransform)
        {
            this.deployParticlePrefabArr[this.spawnParticleIndex].transform.SetParent(this.spPointTransform);
            this.deployParticlePrefabArr[this.spawnParticleIndex].transform.localScale = new Vector2(500f, 500f);
            this.deployParticlePrefabArr[this.spawnParticleIndex].transform.localPosition = new Vector3(-265f, -169f, -10f);
        }
        this.deployParticlePrefabArr[this.spawnParticleIndex].SetActive(true);
        // The index wraps after maxVal - 1, so with 5 entries slot 4 advances to 0. The enabled
        // slot is remembered here so that the right instance is hidden 0.5 s later, after the
        // index has already moved on.
        int oldParticleIndex = this.spawnParticleIndex;
        this.spawnParticleIndex++;
        if (this.spawnParticleIndex > this.maxVal - 1)
        {
            this.spawnParticleIndex = 0;
        }
        yield return base.StartCoroutine(Singleton<MiniGameRealTime>.instance.Wait(0.5f));
        this.deployParticlePrefabArr[oldParticleIndex].SetActive(false);
        yield break;
    }

    /// <summary>
    /// Seconds left in the hit reaction; zero or below means no reaction is running.
    /// </summary>
    private float accumulatedBeingAttackTime;
    
    private Transform spPointTransform;

    public TowerDefinition towerDefinition;

    public TowerHpBarController hpBar;

    public Skill towerSkill;

    /// <summary>
    /// Next pool slot that TowerDeployParticles will use; it stays in 0 to maxVal - 1.
    /// </summary>
    private int spawnParticleIndex;

    /// <summary>
    /// Size of the deploy particle pool and the wrap point for spawnParticleIndex.
    /// </summary>
    private int maxVal = 5;

    private GameObject[] deployParticlePrefabArr;

    /// <summary>
    /// Resources path of the deploy particle prefab, given without an extension as Resources.Load
    /// requires.
    /// </summary>
    private string pathToSpawnParticle = "Entities/Vfxs/vfx_077/vfx_077";

    /// <summary>
    /// Collider side length for each unit of towerSize.
    /// </summary>
    private static float TOWER_COLLIDER_PROPORTION = 0.1f;

    /// <summary>
    /// Set by the lookup in CommonConfigureActions; supplies the hit sound used in ReceiveDamage.
    /// </summary>
    private SfxTowerDM sfxTowerDM;
}
