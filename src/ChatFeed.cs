/*
 * Chat lines queue in a list of at most 16 entries and go to the NGUI chat window that the
 * constructor finds in the scene. The add methods only queue lines. FlushToWindow delivers every
 * queued line in order and then drops the delivered ones, so a flushed line is not sent again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chat feed: queues lines and hands them to the NGUI chat window when FlushToWindow runs.
/// </summary>
public class ChatFeed
{
    public static string ID = typeof(ChatFeed).Name;

    private Color defaultColor = new Color(0.8f, 0.8f, 0.8f);

    private NGuiWindowChat chatWindow;

    protected List<ChatLine> sContent = new List<ChatLine>();

    protected List<ChatLine> sContentToRemove = new List<ChatLine>();

    public ChatFeed(GameManager _gm)
    {
        // FindObjectOfType runs only here, so if no NGuiWindowChat exists at construction,
        // chatWindow stays null and every flush leaves the queue untouched.
        chatWindow = (UnityEngine.Object.FindObjectOfType(typeof(NGuiWindowChat)) as NGuiWindowChat);
    }

    public void FlushToWindow()
    {
        foreach (ChatLine line in this.sContent)
        {
            // The null check sits inside the loop, so an empty queue never logs, and returning
            // keeps all queued lines for a later flush.
            if (chatWindow == null)
            {
                Log.Out("chat window is null");
                return;
            }

            chatWindow.AddLine(line.playerName, line.text);
            // Delivered lines are gathered first and removed after the loop, because removing from
            // sContent during its foreach would break the enumerator.
            this.sContentToRemove.Add(line);
        }

        foreach (ChatLine item in this.sContentToRemove)
        {
            this.sContent.Remove(item);
        }

        this.sContentToRemove.Clear();
    }

    private void AddLine(string _text, Color _color, string _playerName)
    {
        sContent.Add(new ChatLine(_text, _color, _playerName));
        // After the 17th add, index 0 (the oldest line) is dropped, so at most 16 lines wait for
        // the next flush.
        if (sContent.Count > 16)
        {
            sContent.RemoveAt(0);
        }
    }

    public void AddPlayerMessage(string _msg, int _teamNo, string _playerName)
    {
        // Team -1 uses the default grey; any other value indexes Constants.cTeamColors directly,
        // unchecked.
        AddLine(_msg, (_teamNo == -1) ? defaultColor : Constants.cTeamColors[_teamNo], _playerName);
    }

    public void AddMessage(string _msg)
    {
        AddLine(_msg, defaultColor, string.Empty);
    }

    protected struct ChatLine
    {
        public float expireTime;
        public string text;
        public string playerName;
        public Color color;

        public ChatLine(string _sText, Color _color, string _playerName)
        {
            color = _color;
            text = _sText;
            playerName = _playerName;
            expireTime = Time.time + 12f;
        }
    }
}
