/*
 * Keeps a short on-screen log of colored messages that fade out over time. AddMessage stores up to
 * four entries, each colored by its type. While in game, Update runs at most every quarter second:
 * it lowers each entry's alpha, drops faded entries and writes the rest into the label, newest
 * first, as color-tagged lines.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageLogData
{
    public string Message;
    /// <summary>
    /// Opacity, starting at 1 when a message is added; at 0 Update removes the entry.
    /// </summary>
    public float Alpha;
    public string HexColor;

    public MessageLogData(string InMessage, float InAlpha, string InHexColor)
    {
        Message = InMessage;
        Alpha = InAlpha;
        HexColor = InHexColor;
    }
}

public class MessageLogManager : MonoBehaviour
{
    public static MessageLogManager Instance;

    public UILabel MessageLogLabel;
    private float TimeSinceLastAlphaUpdate = 0;

    public List<MessageLogData> Messages = new List<MessageLogData>();

    public enum MessageType
    {
        Normal = 0,
        Warning = 1,
        Critical = 2,
        Success = 3, 
    };
    
    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The duplicate check compares text only, so the same text with a different type is also
    /// rejected. Once four entries exist, the oldest is dropped before adding, so at most four are
    /// kept.
    /// </summary>
    public void AddMessage(string Message, MessageType Type, bool AllowDuplicates = false)
    {
        if(!AllowDuplicates)
        {
            // If another message with the same content exists, cancel
            for(int i = 0; i < Messages.Count; i++)
            {
                if(Message == Messages[i].Message)
                {
                    return;
                }
            }
        }

        Color NewColor = Color.white;
        switch (Type)
        {
            case MessageType.Normal:
                NewColor = Color.white;
                break;
            case MessageType.Warning:
                NewColor = Color.yellow;
                break;
            case MessageType.Critical:
                NewColor = Color.red;
                break;
            case MessageType.Success:
                NewColor = Color.green;
                break;
            default:
                break;
        }

        // Remove the oldest message entry if we exceed a certain number of entries
        if (Messages.Count >= 4)
        {
            Messages.RemoveAt(0);
        }

        Messages.Add(new MessageLogData(Message, 1.0f, ColorToHex(NewColor)));
    }

    /// <summary>
    /// The Color argument converts to Color32 here, so each channel becomes two hex digits; white
    /// gives FFFFFF.
    /// </summary>
    string ColorToHex(Color32 RGB)
    {
        return (RGB.r.ToString("X2") + RGB.g.ToString("X2") + RGB.b.ToString("X2"));
    }

    string AlphaToHex(float Alpha)
    {
        // Scales 0..1 to 0..255, so 0.5 gives 128, which is 80 in hex.
        return Mathf.RoundToInt(Alpha * 255.0f).ToString("X2");
    }
    
    void Update()
    {
        if(LevelManager.Instance.ActiveLevelState != LevelManager.PlayerLevelStates.Ingame)
        {
            return;
        }

        // Don't bother reevaluating colors every single frame
        TimeSinceLastAlphaUpdate += Time.unscaledDeltaTime;
        // The fade uses the accumulated time, so the rate stays 0.075 per second whatever the
        // frame rate, and a new message fades from 1 to 0 in about 13.3 seconds. Time outside play
        // is not counted, because the state check returns first.
        if (TimeSinceLastAlphaUpdate < 0.25f)
        {
            return;
        }

        string CompleteString = string.Empty;

        if (Messages.Count > 0)
        {
            // Update our alphas for all messages, while we're at it, compose a final message to be shown
            for (int i = Messages.Count - 1; i >= 0; i--)
            {
                // Walking backwards lets RemoveAt run inside the loop without skipping entries,
                // and puts the newest message first in the label.
                Messages[i].Alpha = ((Messages[i].Alpha - (TimeSinceLastAlphaUpdate * 0.075f)) <= 0.0f) ? 0.0f : Messages[i].Alpha - (TimeSinceLastAlphaUpdate * 0.075f);

                // Messages have expired and should be removed and not shown
                if (Messages[i].Alpha <= 0.0f)
                {
                    Messages.RemoveAt(i);
                }
                else
                {
                    if (CompleteString != string.Empty)
                    {
                        CompleteString += "\n";
                    }

                    // Each line becomes [RRGGBBAA]text[-]: the type's color with the current alpha
                    // appended.
                    CompleteString += "[" + Messages[i].HexColor + AlphaToHex(Messages[i].Alpha) + "]" + Messages[i].Message + "[-]";
                }
            }

            MessageLogLabel.text = CompleteString;
        }
        else
        {
            // With no messages, the label is cleared only if it still shows text.
            if(MessageLogLabel.text != CompleteString)
            {
                MessageLogLabel.text = CompleteString;
            }
        }

        TimeSinceLastAlphaUpdate = 0.0f;
    }
}
