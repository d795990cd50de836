/*
 * Creates and removes Status effects on entities. Each status is a child GameObject of the target,
 * named by its effect id, initialized from the skill-effect data model and tracked in the entity's
 * statusList.
 */
using System.Linq;
using UnityEngine;

public class StatusFactory : DisposableSingleton<StatusFactory> {
    Status CreateStatus(Entity c, string effectStatusId, Entity caster, Team casterTeam, float effectiveness, float basePower)
    {
        Status status = CreateGameObject(c.transform, effectStatusId).AddComponent<Status>();
        status.targetEntity = c;

        // A caster's own team overrides casterTeam; without a caster the given team, NONE by
        // default, is used and no applier is set.
        if (caster != null)
        {
            status.applier = caster;
            status.casterTeam = caster.team;
        }
        else
        {
            status.casterTeam = casterTeam;
        }

        status.baseEffectiveness = effectiveness;
        status.basePower = basePower;
        return status;
    }

	GameObject CreateGameObject(Transform parent, string name) {
        GameObject go = new GameObject(name);
		parent.MakeChild(go.transform);
		return go;
	}

    public Status AddStatus(Entity c, string effectStatusId, Entity caster = null, Team casterTeam = Team.NONE, float effectiveness = 1, float basePower = 1)
    {
        SkillEffectDM skillEffectDm = ClientDataModel.current.skillEffectsDM.TryGetValue(effectStatusId);
        // An unknown effect id logs an error and creates no GameObject.
        if (skillEffectDm == null)
        {
            Log.Error("Unable to add status to {0}. Status with id {1} not found in DM", c.name, effectStatusId);
            return null;
        }

        Status status = CreateStatus(c, effectStatusId, caster, casterTeam, effectiveness, basePower);
        status.Init(skillEffectDm);
        c.statusList.Add(status);
        return status;
    }
	
	public void RemoveStatus(Entity c, Status status) {
		if (status == null || status.gameObject == null) {
			return;
		}
        c.statusList.Remove(status);
        GameObject.Destroy(status.gameObject);
    }

    public void RemoveStatusById(Entity c, string statusEffectId)
    {
        // Copied with ToList because RemoveStatus changes statusList, which the loop would
        // otherwise be enumerating; every status with that id is removed.
        var statusesList = c.statusList.Where(w => w.datamodel.id == statusEffectId).ToList();
        foreach (var status in statusesList)
        {
            RemoveStatus(c, status);
        }
    }
}
