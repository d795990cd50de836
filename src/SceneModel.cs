public class SceneModel
{
    public event SceneModelDestroyHandler ModelDestroyEvent;
    
    private SceneModel previous;
    private SceneRegistry _scene = SceneRegistry._NULL;
    /**the variable keepOnHistory is to keep in the history, because there are some scene that dont have to. When you go from WM -> MainMenu 
     * the history contains WM, but if you click go back (leave MM, and go back to WM, you wont see again the bounces of the MainMenu
     */
    private bool keepOnHistory = true;

    public SceneRegistry whereIComeFrom
    {
        get;
        set;
    }

    public bool isGoingBack
    {
        get;
        set;
    }

    public SceneRegistry scene
    {
        get { return _scene; }
        set 
        { 
             _scene = value;
        }
    }

    public void SetPreviosSceneModel(SceneModel sceneModel)
    {
        if (sceneModel == null)
        {
            previous = null;
        }
        else
        {
            // When this model's keepOnHistory is false, the given model is skipped and this one
            // links to the model before it, so going back jumps over that scene.
            previous = keepOnHistory ? sceneModel : sceneModel.previous;
        }
    }

    public void SetWhereIComeFrom(SceneRegistry scn)
    {
        whereIComeFrom = scn;
    }

    public SceneModel GetPreviousSceneModel()
    {
        return previous;
    }

    public void DestroySceneGO()
    {
        // Destroys the controllers bound to this model. At least one handler must be subscribed,
        // since invoking an event with no handlers throws.
        ModelDestroyEvent();
    }
}
