/// <summary>
/// Generic listener contract that receives an event type with its argument payload.
/// </summary>
public interface GenericEventListener<TEvent, TArgument>
{
    void OnHandleEvent(TEvent eventType, TArgument args);
}
