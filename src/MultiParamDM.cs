using System;
using System.Collections.Generic;

/// <summary>
/// Base of the data-model structs that carry named params: SkillEffectDM, SkillBehaviourDM and
/// GlobalVfxEffectDM. Each subclass reads and writes numParams and textParams as two of its own
/// Thrift fields; this class only holds them and looks them up by name.
/// </summary>
[Serializable]
public abstract class MultiParamDM
{
    public NumericParamDM[] numParams;
    public TextParamDM[] textParams;

    /// <summary>
    /// The id of the struct, shown in the warnings of GetParam.
    /// </summary>
    public abstract string baseDMId { get; }

    /// <summary>
    /// The kind of the struct (for example "skillEffectDM"), shown in the warnings of GetParam.
    /// </summary>
    public abstract string baseClassName { get; }

    /// <summary>
    /// The first numeric param named paramName. When there is none, a new param with that name and
    /// defaultValue (not stored in numParams), and a warning when logMissing is set. Never null.
    /// </summary>
    public NumericParamDM GetParam(string paramName, float defaultValue, bool logMissing = true)
    {
        if (numParams != null)
        {
            foreach (NumericParamDM param in numParams)
            {
                if (param != null && param.paramName == paramName)
                {
                    return param;
                }
            }
        }
        if (logMissing)
        {
            Log.Warning("{0} {1}: numeric param {2} not found, using the default {3}", baseClassName, baseDMId, paramName, defaultValue);
        }
        NumericParamDM fallback = new NumericParamDM();
        fallback.paramName = paramName;
        fallback.paramVal = defaultValue;
        return fallback;
    }

    /// <summary>
    /// The first text param named paramName. When there is none, a new param with that name and
    /// defaultValue (which may be null; not stored in textParams), and a warning when logMissing
    /// is set. Never null.
    /// </summary>
    public TextParamDM GetParam(string paramName, string defaultValue, bool logMissing = true)
    {
        if (textParams != null)
        {
            foreach (TextParamDM param in textParams)
            {
                if (param != null && param.textParamName == paramName)
                {
                    return param;
                }
            }
        }
        if (logMissing)
        {
            Log.Warning("{0} {1}: text param {2} not found, using the default {3}", baseClassName, baseDMId, paramName, defaultValue);
        }
        TextParamDM fallback = new TextParamDM();
        fallback.textParamName = paramName;
        fallback.textParamVal = defaultValue;
        return fallback;
    }
}
