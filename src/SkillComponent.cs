/*
 * Base for skill parts, holding the owning Skill that is set before Init runs.
 */
using UnityEngine;

public class SkillComponent : MonoBehaviour
{
    public Skill skill;

    public virtual void Init() { }
}
