/// <summary>
/// Receiver for the two answers of a yes/no popup, one method per button.
/// </summary>
public interface TwoOptionsPopupCallback
{
	void onYes();
	void onNo();
}
