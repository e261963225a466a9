/*
 * Base for immediate-mode GUI windows that a GUIWindowManager drives through virtual hooks such as
 * DrawWindow, Tick and OnUpdate. Constructors fix the window rectangle, either given directly or
 * centred on the current screen, and route it through Bounds so that WindowRect and the
 * translation matrix Transform stay in step. Subclasses draw their widgets with the button and
 * toggle helpers. These play the click sound, and the buttons also flag the press on the shared
 * WindowManager.
 */
using UnityEngine;

public class BaseWindow
{
    protected bool bDrawBackground;

    public Rect WindowRect;
    public bool IsActive;
    public bool IsFocused;
    public bool DimBackground;

    public GUIWindowManager WindowManager;
    public bool IsCentered;

    public BaseWindow(int _w, int _h, bool _bDrawBackground) : this(_w, _h, _bDrawBackground, true)
    {
    }

    /// <summary>
    /// Centres with integer division, e.g. a 1024x768 screen and a 480x120 window give
    /// x=(1024-480)/2=272 and y=(768-120)/2=324.
    /// </summary>
    public BaseWindow(int _w, int _h, bool _bDrawBackground, bool _isDimBackground) : this(new Rect((Screen.width - _w)/2, (Screen.height - _h)/2, _w, _h), _bDrawBackground, _isDimBackground)
    {
        IsCentered = true;
    }

    public BaseWindow(Rect _rect) : this(_rect, true)
    {
    }

    public BaseWindow(Rect _rect, bool _bDrawBackground) : this(_rect, _bDrawBackground, true)
    {
    }

    /// <summary>
    /// Runs before any constructor body, so the Bounds setter in the constructor overwrites this
    /// identity matrix with the window's offset.
    /// </summary>
    public Matrix4x4 Transform = Matrix4x4.identity;

    public BaseWindow(Rect _rect, bool _bDrawBackground, bool _isDimBackground)
    {
        Bounds = _rect;
        bDrawBackground = _bDrawBackground;
        DimBackground = _isDimBackground;
    }

    public Rect Bounds
    {
        get { return WindowRect; }
        // Assigning WindowRect directly skips this setter and leaves Transform at the old
        // position.
        set
        {
            WindowRect = value;
            // Translation only, no rotation or scale, so Transform maps window-local coordinates
            // to screen coordinates.
            Transform.SetTRS(new Vector3(WindowRect.x, WindowRect.y, 0f), Quaternion.identity, Vector3.one);
        }
    }

    public bool DrawButton(Rect _rect, string _text)
    {
        if (GUI.Button(_rect, _text))
        {
            // WindowManager must be assigned before a click reaches this line, otherwise it throws
            // a NullReferenceException.
            WindowManager.bButtonPressed = true;
            PlayClickSound();
            return true;
        }
        return false;
    }

    public bool DrawButton(Rect _rect, GUIContent _guiContent)
    {
        if (GUI.Button(_rect, _guiContent))
        {
            WindowManager.bButtonPressed = true;
            PlayClickSound();
            return true;
        }
        return false;
    }

    public bool DrawButton(Rect _rect, GUIContent _guiContent, GUIStyle _guiStyle)
    {
        if (GUI.Button(_rect, _guiContent, _guiStyle))
        {
            WindowManager.bButtonPressed = true;
            PlayClickSound();
            return true;
        }
        return false;
    }

    public bool DrawLayoutButton(string _text)
    {
        // ExpandWidth(false) keeps the button only as wide as its text instead of filling the
        // layout row.
        return DrawLayoutButton(_text, GUILayout.ExpandWidth(false));
    }

    public bool DrawLayoutButton(string _text, GUILayoutOption options)
    {
        if (GUILayout.Button(_text, new GUILayoutOption[] {options}))
        {
            WindowManager.bButtonPressed = true;
            PlayClickSound();
            return true;
        }
        return false;
    }

    public bool DrawToggle(Rect _rect, bool _v, string _s)
    {
        bool flag = GUI.Toggle(_rect, _v, _s);
        // The click plays only when the user actually flips the state, not on every redraw.
        if (flag != _v)
        {
            PlayClickSound();
        }
        return flag;
    }

    public bool DrawLayoutToggle(bool _v, string _s)
    {
        return DrawLayoutToggle(_v, _s, null);
    }

    public bool DrawLayoutToggle(bool _v, string _s, params GUILayoutOption[] options)
    {
        // A null array, as passed by the two-argument overload, is replaced with an empty one.
        bool flag = options == null ? GUILayout.Toggle(_v, _s, new GUILayoutOption[0]) : GUILayout.Toggle(_v, _s, options);
        if (flag != _v)
        {
            PlayClickSound();
        }
        return flag;
    }

    public virtual void DrawWindow(bool _inputActive)
    {
        if (bDrawBackground)
        {
            // Drawn from local origin 0,0 across the window's own width and height, since Bounds.x
            // and y live in Transform.
            GUI.Box(new Rect(0f, 0f, Bounds.width, Bounds.height), string.Empty);
        }
    }

    private void PlayClickSound()
    {
        // Without a current local audio source the click is silently skipped.
        if (AudioManager.currentLocalAudioSource != null)
        {
            AudioManager.currentLocalAudioSource.PlayOneShot(AudioManager.clipButtonClick);
        }
    }

    public void SetPosition(float _x, float _y)
    {
        // Keeps the current size and only moves the window.
        Bounds = new Rect(_x, _y, Bounds.width, Bounds.height);
    }

    public void SetCenteredSize(float _w, float _h)
    {
        // Uses float division, unlike the integer-centring constructor, and leaves IsCentered
        // unchanged.
        Bounds = new Rect((Screen.width - _w)/2f, (Screen.height - _h)/2f, _w, _h);
    }

    public virtual void OnOpen()
    {
    }

    public virtual void OnShow()
    {
    }

    /// <summary>
    /// Called by the manager when the window closes.
    /// </summary>
    public virtual void OnClose()
    {
    }

    /// <summary>
    /// Called every frame for each registered window, open or not.
    /// </summary>
    public virtual void Tick()
    {
    }

    /// <summary>
    /// Called when the window is opened, to give its input field the keyboard focus.
    /// </summary>
    public virtual void RequestFocus()
    {
    }

    public virtual void OnUpdate()
    {
    }

    public virtual void CloseWindow()
    {
        WindowManager.Close(this);
    }
}
