/*
 * Tracks which post-tutorial steps are done, persisting them in the POST_TUTORIAL key-value
 * storage as a comma-separated list of step names. Init must run first: it opens the storage and
 * loads the list, and the other methods use both without checks. CompleteStep appends a step and
 * rewrites the whole stored string.
 */
using System.Collections.Generic;

public class PostTutorialState
{
    public enum Step
    {
        GetFirstGachaHero,
        GetSecondGachaHero,

        /// <summary>
        /// Returned by ParseStep for names that do not match a step; such entries are dropped
        /// rather than stored.
        /// </summary>
        _PARSE_ERROR
    }

    private const string COMPLETED_STEPS = "COMPLETED_STEPS";

    private static bool skipPostTutorial = false; 
    private static KeyValueStorage postTutorialKVS;
    private static List<Step> completedSteps;

    public static void Init()
    {
        postTutorialKVS = KeyValueStorage.Instance(KeyValueStorage.Storage.POST_TUTORIAL);
        LoadCompletedSteps(postTutorialKVS.GetValue<string>(COMPLETED_STEPS));
    }
    
    private static void LoadCompletedSteps(string completedStepsString)
    {
        // Missing or empty stored text leaves an empty list, meaning no step is done.
        completedSteps = new List<Step>();
        if (string.IsNullOrEmpty(completedStepsString))
            return;

        string[] steps = completedStepsString.Split(',');
        for (int i = 0; i < steps.Length; i++)
        {
            // For example, "GetFirstGachaHero,Foo" loads only GetFirstGachaHero, because "Foo"
            // parses to _PARSE_ERROR.
            var step = ParseStep(steps[i]);
            if (step != Step._PARSE_ERROR)
            {
                completedSteps.Add(step);
            }             
        }
    }

    private static Step ParseStep(string step)
    {
        var enumStep = ParseUtility.ParseEnum(typeof(Step), step);
        return enumStep != null ? (Step)enumStep : Step._PARSE_ERROR;
    }

    public static bool IsStepCompleted(Step step)
    {
        // When skipPostTutorial is true, every step reports as completed.
        if(skipPostTutorial)
        {
            return true;
        }

        if (completedSteps.IndexOf(step) > -1)
            return true;

        return false;
    }

    /// <summary>
    /// Already-completed steps return early, so the list holds no duplicates and nothing is
    /// written.
    /// </summary>
    public static void CompleteStep(Step step)
    {
        if (IsStepCompleted(step))
            return;

        completedSteps.Add(step);
        SaveCompletedSteps();
    }

    private static void SaveCompletedSteps()
    {
        List<string> steps = new List<string>();
        foreach (Step step in completedSteps)
        {
            steps.Add(step.ToString());
        }
        // For example, both steps save as "GetFirstGachaHero,GetSecondGachaHero".
        string stepString = string.Join(",", steps.ToArray());
        postTutorialKVS.SetValue(COMPLETED_STEPS, stepString);
    }

    /// <summary>
    /// Only the stored value is cleared; the in-memory list keeps its steps until Init reloads it.
    /// </summary>
    public static void Reset()
    {
        postTutorialKVS.SetValue(COMPLETED_STEPS, string.Empty);
    }
}
