// Stand-in for the Unity engine (UnityEngine.dll): immediate-mode GUI (GUI, GUILayout, Event). Each
// OnGUI pass records the controls drawn, with their text; the host prints the last pass and answers
// a click on a caption, a text typed into the n-th text field, or a key.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class GUIContent
	{
		public string text;
		public Texture image;
		public string tooltip;

		public GUIContent() : this(string.Empty) { }
		public GUIContent(string _text) { text = _text; }
		public GUIContent(Texture _image) { image = _image; text = string.Empty; }
		public GUIContent(string _text, Texture _image) { text = _text; image = _image; }
		public GUIContent(string _text, string _tooltip) { text = _text; tooltip = _tooltip; }

		public static GUIContent none { get { return new GUIContent(); } }
	}

	public enum FontStyle
	{
		Normal,
		Bold,
		Italic,
		BoldAndItalic
	}

	public enum TextAnchor
	{
		UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
	}

	public enum ScaleMode
	{
		StretchToFill,
		ScaleAndCrop,
		ScaleToFit
	}

	public class Font : Object
	{
	}

	public class GUIStyleState
	{
		public Color textColor;
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
		public int fontSize;
		public FontStyle fontStyle;
		public Font font;
		public bool wordWrap;
		public TextAnchor alignment;
		public string name;

		public GUIStyle() { }
		/// <summary>
		/// Here normal is shared with the source style rather than copied, and hover, active and
		/// name are left at their defaults, whereas Unity's copy constructor copies every setting
		/// of the source style.
		/// </summary>
		public GUIStyle(GUIStyle _other) { normal = _other.normal; fontSize = _other.fontSize; fontStyle = _other.fontStyle; font = _other.font; wordWrap = _other.wordWrap; alignment = _other.alignment; }

		public static GUIStyle none { get { return new GUIStyle(); } }

		/// <summary>
		/// Unity looks the name up among the current skin's styles; this stub builds a new blank
		/// style that only carries the name.
		/// </summary>
		public static implicit operator GUIStyle(string _name) { return new GUIStyle { name = _name }; }
	}

	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle box = new GUIStyle(), button = new GUIStyle(), label = new GUIStyle(), textField = new GUIStyle(), toggle = new GUIStyle(), window = new GUIStyle(), textArea = new GUIStyle(), horizontalSlider = new GUIStyle(), verticalScrollbar = new GUIStyle(), scrollView = new GUIStyle();
	}

	public enum EventType
	{
		MouseDown = 0,
		MouseUp = 1,
		MouseDrag = 3,
		KeyDown = 4,
		KeyUp = 5,
		ScrollWheel = 6,
		Repaint = 7,
		Layout = 8,
		Used = 12,
		[Obsolete] repaint = 7
	}

	/// <summary>A key the host sends is the event of the next OnGUI pass; every other pass repaints.</summary>
	public class Event
	{
		private static readonly Queue<KeyCode> keys = new Queue<KeyCode>();

		public static Event current { get; internal set; } = new Event();

		public EventType type = EventType.Repaint;
		public KeyCode keyCode;
		public Vector2 mousePosition;
		public Vector2 delta;
		public int button;

		public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }

		public void Use() { type = EventType.Used; }

		internal static void Queue(KeyCode _key) { lock (keys) keys.Enqueue(_key); }

		internal static Event Next()
		{
			lock (keys)
			{
				return keys.Count > 0 ? new Event { type = EventType.KeyDown, keyCode = keys.Dequeue() } : new Event();
			}
		}
	}

	public sealed class GUILayoutOption
	{
		internal string kind;
		internal object value;
	}

	/// <summary>One control drawn in an OnGUI pass.</summary>
	public class GUIControl
	{
		public string Kind;
		public string Text;
		public bool Enabled;

		public override string ToString() { return "[" + Kind + (Enabled ? "" : ", disabled") + "] " + Text; }
	}

	public class GUI
	{
		private static List<GUIControl> pass = new List<GUIControl>();
		private static List<GUIControl> lastPass = new List<GUIControl>();
		private static string pendingClick;
		private static int pendingField;
		private static string pendingText;
		private static int fieldIndex;

		public static Color color = Color.white;
		public static Color backgroundColor = Color.white;
		public static bool enabled = true;
		public static bool changed;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static GUISkin skin = new GUISkin();
		private static string focused;

		/// <summary>The controls of the last OnGUI pass.</summary>
		public static IList<GUIControl> LastPass { get { lock (pass) return lastPass.ToList(); } }

		/// <summary>Presses, in the next pass, the first enabled button or toggle with this caption; a caption that pass does not draw is dropped.</summary>
		public static void Click(string _caption) { pendingClick = _caption; }

		/// <summary>Sets, in the next pass, the n-th text field or slider (from 1) to this text.</summary>
		public static void Type(int _field, string _text)
		{
			pendingField = _field;
			pendingText = _text;
		}

		internal static void BeginPass()
		{
			Event.current = Event.Next();
			pass = new List<GUIControl>();
			fieldIndex = 0;
			enabled = true;
			color = Color.white;
		}

		internal static void EndPass()
		{
			lock (pass)
			{
				lastPass = pass;
			}
			pendingField = 0;
			pendingText = null;
			if (pendingClick != null)
			{
				Console.WriteLine("no button or toggle " + pendingClick + " was drawn");
				pendingClick = null;
			}
			Event.current = new Event();
		}

		internal static void Record(string _kind, string _text)
		{
			pass.Add(new GUIControl { Kind = _kind, Text = _text ?? string.Empty, Enabled = enabled });
		}

		internal static bool Pressed(string _kind, string _text)
		{
			Record(_kind, _text);
			if (enabled && pendingClick != null && pendingClick == (_text ?? string.Empty))
			{
				pendingClick = null;
				return true;
			}
			return false;
		}

		internal static string Field(string _text, string _kind = "field")
		{
			fieldIndex++;
			string text = _text;
			if (enabled && pendingText != null && fieldIndex == pendingField)
			{
				text = pendingText;
				pendingText = null;
				changed = true;
			}
			Record(_kind, text);
			return text;
		}

		/// <summary>A slider is numbered with the text fields; a number typed into it sets it, within its bounds.</summary>
		internal static float Slider(float _value, float _low, float _high)
		{
			float value = float.Parse(Field(_value.ToString(System.Globalization.CultureInfo.InvariantCulture), "slider"), System.Globalization.CultureInfo.InvariantCulture);
			return Math.Min(Math.Max(value, _low), _high);
		}

		internal static bool ToggleValue(bool _value, string _text)
		{
			// Flipping a toggle here never sets GUI.changed, which Unity sets when a toggle's
			// value changes.
			return Pressed("toggle " + (_value ? "x" : " "), _text) ? !_value : _value;
		}

		private static string T(GUIContent _c) { return _c == null ? string.Empty : _c.text; }

		public static void Label(Rect _r, string _text) { Record("label", _text); }
		public static void Label(Rect _r, string _text, GUIStyle _s) { Record("label", _text); }
		public static void Label(Rect _r, GUIContent _c) { Record("label", T(_c)); }
		public static void Label(Rect _r, GUIContent _c, GUIStyle _s) { Record("label", T(_c)); }
		/// <summary>
		/// Texture controls draw and record nothing in this stub.
		/// </summary>
		public static void Label(Rect _r, Texture _t) { }
		/// <summary>
		/// A box with null or empty text is not recorded here, while GUILayout.Box always records
		/// one.
		/// </summary>
		public static void Box(Rect _r, string _text) { if (!string.IsNullOrEmpty(_text)) Record("box", _text); }
		public static void Box(Rect _r, string _text, GUIStyle _s) { Box(_r, _text); }
		public static void Box(Rect _r, GUIContent _c) { Box(_r, T(_c)); }
		public static void Box(Rect _r, Texture _t) { }
		public static bool Button(Rect _r, string _text) { return Pressed("button", _text); }
		public static bool Button(Rect _r, string _text, GUIStyle _s) { return Pressed("button", _text); }
		public static bool Button(Rect _r, GUIContent _c) { return Pressed("button", T(_c)); }
		public static bool Button(Rect _r, GUIContent _c, GUIStyle _s) { return Pressed("button", T(_c)); }
		public static bool Button(Rect _r, Texture _t) { return Pressed("button", _t == null ? "" : _t.name); }
		public static bool Toggle(Rect _r, bool _v, string _text) { return ToggleValue(_v, _text); }
		public static bool Toggle(Rect _r, bool _v, string _text, GUIStyle _s) { return ToggleValue(_v, _text); }
		public static bool Toggle(Rect _r, bool _v, GUIContent _c) { return ToggleValue(_v, T(_c)); }
		public static bool Toggle(Rect _r, bool _v, GUIContent _c, GUIStyle _s) { return ToggleValue(_v, T(_c)); }
		public static string TextField(Rect _r, string _text) { return Field(_text); }
		/// <summary>
		/// The length limit is ignored, so typed text is returned at full length, whereas Unity
		/// cuts it to that many characters.
		/// </summary>
		public static string TextField(Rect _r, string _text, int _max) { return Field(_text); }
		public static string TextField(Rect _r, string _text, GUIStyle _s) { return Field(_text); }
		public static string TextField(Rect _r, string _text, int _max, GUIStyle _s) { return Field(_text); }
		public static string TextArea(Rect _r, string _text) { return Field(_text); }
		public static float HorizontalSlider(Rect _r, float _v, float _l, float _h) { return Slider(_v, _l, _h); }
		public static void DrawTexture(Rect _r, Texture _t) { }
		public static void DrawTexture(Rect _r, Texture _t, ScaleMode _m) { }
		public static void DrawTexture(Rect _r, Texture _t, ScaleMode _m, bool _alpha) { }
		/// <summary>
		/// Control names are dropped and FocusControl only stores the name, so no control ever
		/// takes keyboard focus, unlike Unity.
		/// </summary>
		public static void SetNextControlName(string _name) { }
		public static void FocusControl(string _name) { focused = _name; }
		public static void BeginGroup(Rect _r) { }
		public static void EndGroup() { }
		/// <summary>
		/// The scroll position always comes back unchanged, since nothing here scrolls.
		/// </summary>
		public static Vector2 BeginScrollView(Rect _r, Vector2 _pos, Rect _view) { return _pos; }
		public static void EndScrollView() { }
		public static void DragWindow() { }
		public static void DragWindow(Rect _r) { }

		public delegate void WindowFunction(int id);

		/// <summary>
		/// The window function runs at once inside this call and the rectangle comes back
		/// unchanged, since DragWindow does nothing here.
		/// </summary>
		public static Rect Window(int _id, Rect _r, WindowFunction _f, string _title)
		{
			Record("window", _title);
			_f(_id);
			return _r;
		}
	}

	public class GUILayout
	{
		private static string T(GUIContent _c) { return _c == null ? string.Empty : _c.text; }
		private static GUILayoutOption O(string _kind, object _v) { return new GUILayoutOption { kind = _kind, value = _v }; }

		public static GUILayoutOption Width(float _w) { return O("width", _w); }
		public static GUILayoutOption Height(float _h) { return O("height", _h); }
		public static GUILayoutOption MinWidth(float _w) { return O("minwidth", _w); }
		public static GUILayoutOption MaxWidth(float _w) { return O("maxwidth", _w); }
		public static GUILayoutOption ExpandWidth(bool _b) { return O("expandwidth", _b); }
		public static GUILayoutOption ExpandHeight(bool _b) { return O("expandheight", _b); }

		/// <summary>
		/// In these layout calls, styles and GUILayoutOption values are accepted and ignored, and
		/// the Begin and End calls do nothing.
		/// </summary>
		public static void Label(string _text, params GUILayoutOption[] _o) { GUI.Record("label", _text); }
		public static void Label(string _text, GUIStyle _s, params GUILayoutOption[] _o) { GUI.Record("label", _text); }
		public static void Label(GUIContent _c, params GUILayoutOption[] _o) { GUI.Record("label", T(_c)); }
		public static void Label(GUIContent _c, GUIStyle _s, params GUILayoutOption[] _o) { GUI.Record("label", T(_c)); }
		public static void Label(Texture _t, params GUILayoutOption[] _o) { }
		public static void Box(string _text, params GUILayoutOption[] _o) { GUI.Record("box", _text); }
		public static bool Button(string _text, params GUILayoutOption[] _o) { return GUI.Pressed("button", _text); }
		public static bool Button(string _text, GUIStyle _s, params GUILayoutOption[] _o) { return GUI.Pressed("button", _text); }
		public static bool Button(GUIContent _c, params GUILayoutOption[] _o) { return GUI.Pressed("button", T(_c)); }
		public static bool Button(GUIContent _c, GUIStyle _s, params GUILayoutOption[] _o) { return GUI.Pressed("button", T(_c)); }
		public static bool Button(Texture _t, params GUILayoutOption[] _o) { return GUI.Pressed("button", _t == null ? "" : _t.name); }
		public static bool Toggle(bool _v, string _text, params GUILayoutOption[] _o) { return GUI.ToggleValue(_v, _text); }
		public static bool Toggle(bool _v, string _text, GUIStyle _s, params GUILayoutOption[] _o) { return GUI.ToggleValue(_v, _text); }
		public static bool Toggle(bool _v, GUIContent _c, params GUILayoutOption[] _o) { return GUI.ToggleValue(_v, T(_c)); }
		public static string TextField(string _text, params GUILayoutOption[] _o) { return GUI.Field(_text); }
		public static string TextField(string _text, int _max, params GUILayoutOption[] _o) { return GUI.Field(_text); }
		public static string TextField(string _text, GUIStyle _s, params GUILayoutOption[] _o) { return GUI.Field(_text); }
		public static string TextArea(string _text, params GUILayoutOption[] _o) { return GUI.Field(_text); }
		public static float HorizontalSlider(float _v, float _l, float _h, params GUILayoutOption[] _o) { return GUI.Slider(_v, _l, _h); }
		public static void Space(float _pixels) { }
		public static void BeginHorizontal(params GUILayoutOption[] _o) { }
		public static void BeginHorizontal(GUIStyle _s, params GUILayoutOption[] _o) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] _o) { }
		public static void BeginVertical(GUIStyle _s, params GUILayoutOption[] _o) { }
		public static void BeginVertical(string _s, params GUILayoutOption[] _o) { }
		public static void EndVertical() { }
		public static void BeginArea(Rect _r) { }
		public static void EndArea() { }
		public static Vector2 BeginScrollView(Vector2 _pos, params GUILayoutOption[] _o) { return _pos; }
		public static Vector2 BeginScrollView(Vector2 _pos, GUIStyle _s, params GUILayoutOption[] _o) { return _pos; }
		public static Vector2 BeginScrollView(Vector2 _pos, bool _h, bool _v, params GUILayoutOption[] _o) { return _pos; }
		public static void EndScrollView() { }

		public static int SelectionGrid(int _selected, string[] _texts, int _xCount, params GUILayoutOption[] _o)
		{
			for (int i = 0; i < _texts.Length; i++)
			{
				if (GUI.Pressed(i == _selected ? "selected" : "choice", _texts[i]))
				{
					_selected = i;
				}
			}
			return _selected;
		}
	}
}
