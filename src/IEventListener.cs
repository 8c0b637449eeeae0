/// <summary>
/// A receiver of the game events that EventManager sends.
/// </summary>
public interface IEventListener : GenericEventListener<GameEventType, object[]>
{
}
