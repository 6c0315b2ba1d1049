/// <summary>
/// Told by TargetHitDetect when the aim ray starts or stops marking its egg.
/// </summary>
public interface HitListenerDelegate
{
	void isTargetingObject(bool isTargeting);
}
