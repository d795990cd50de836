using UnityEngine;

/// <summary>
/// Creates the message prefab under this manager; Start creates one if none exists yet.
/// </summary>
public class MessageLabelManager : Singleton<MessageLabelManager>
{
    private MessageLabelController _controller;

    public MessageLabelController controller
    {
        get
        {
            // Access before Start creates the controller early; Start then keeps that
            // instance.
            if (_controller == null)
            {
                Init();
            }

            return _controller;
        }
    }

    void Start()
    {
        if (_controller == null)
        {
            Init();
        }
    }

    void Init()
    {
        var asset = Resources.Load("UI/CommonAssets/SystemMessages/SystemMessagesPrefab", typeof(GameObject)) as GameObject;

        var obj = Instantiate(asset);

        obj.transform.SetParent(transform);

        _controller = obj.GetComponent<MessageLabelController>();
    }
}
