// Stand-in for UnityEngine.EventSystems.ISubmitHandler (Unity engine): handles a submit (a button press).
namespace UnityEngine.EventSystems
{
    public interface ISubmitHandler : IEventSystemHandler
    {
        void OnSubmit(BaseEventData eventData);
    }
}
