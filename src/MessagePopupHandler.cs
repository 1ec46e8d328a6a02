using UnityEngine;

// The same popup as FeedbackPopupHandler, with a title, a message and a button text
public class MessagePopupHandler : FeedbackPopupHandler
{
	public static new MessagePopupHandler Instance;

	public UILabel TitleLabel;
	public UILabel MessageLabel;
	public UILabel ButtonLabel;

    private void Awake()
	{
		Instance = this;
	}

	public void SetValues(string Title, string Message, string ButtonText, bool PauseUntilDismiss = false)
	{
		TitleLabel.text = Title;
		MessageLabel.text = Message;
		ButtonLabel.text = ButtonText;

		ShowFeedbackPopup(PauseUntilDismiss);
	}
}
