// Stand-in for the NGUI kit (UIRect, UIWidget, sprites, textures, labels, progress bars, sliders, inputs, sprite animation): widgets keep the state the game reads back.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>Base of everything drawn by NGUI that has an alpha.</summary>
public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

/// <summary>A drawn rectangle: colour, size and draw order.</summary>
public class UIWidget : UIRect
{
    private Color _color = Color.white;
    protected int _width = 100;
    protected int _height = 100;
    private int _depth;
    private Texture _mainTexture;

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public override float alpha
    {
        get { return _color.a; }
        set { _color.a = Mathf.Clamp01(value); }
    }

    public virtual int width
    {
        get { return _width; }
        set { _width = value; }
    }

    public virtual int height
    {
        get { return _height; }
        set { _height = value; }
    }

    public int depth
    {
        get { return _depth; }
        set { _depth = value; }
    }

    public virtual Texture mainTexture
    {
        get { return _mainTexture; }
        set { _mainTexture = value; }
    }
}

/// <summary>A widget that can be drawn partly filled (progress gauges).</summary>
public class UIBasicSprite : UIWidget
{
    private float _fillAmount = 1f;

    public float fillAmount
    {
        get { return _fillAmount; }
        set { _fillAmount = Mathf.Clamp01(value); }
    }
}

/// <summary>A sprite from an atlas, named by spriteName.</summary>
public class UISprite : UIBasicSprite
{
    private string _spriteName;

    public string spriteName
    {
        get { return _spriteName; }
        set { _spriteName = value; }
    }
}

/// <summary>A widget that draws a whole texture.</summary>
public class UITexture : UIBasicSprite
{
}

/// <summary>
/// A text widget. printedSize is worked out from the text and fontSize: a narrow character
/// (Latin, digits) is half the font size wide, any other (Hangul, kana, CJK) the full font size;
/// each line is fontSize high. Colour codes such as [ff0000] and [-] take no room.
/// </summary>
public class UILabel : UIWidget
{
    public enum Overflow
    {
        ShrinkContent,
        ClampContent,
        ResizeFreely,
        ResizeHeight,
    }

    private static readonly Regex ColorCode = new Regex(@"\[([0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-)\]");

    private string _text = string.Empty;
    private int _fontSize = 16;
    private Color _effectColor = Color.black;
    private Overflow _overflowMethod = Overflow.ShrinkContent;

    public string text
    {
        get { return _text; }
        set
        {
            _text = value ?? string.Empty;
            FitToText();
        }
    }

    public int fontSize
    {
        get { return _fontSize; }
        set
        {
            _fontSize = value;
            FitToText();
        }
    }

    public Color effectColor
    {
        get { return _effectColor; }
        set { _effectColor = value; }
    }

    public Overflow overflowMethod
    {
        get { return _overflowMethod; }
        set
        {
            _overflowMethod = value;
            FitToText();
        }
    }

    public override int width
    {
        get { return _width; }
        set
        {
            _width = value;
            FitToText();
        }
    }

    /// <summary>Size of the text as printed; with any overflow but ResizeFreely the lines wrap at width.</summary>
    public Vector2 printedSize
    {
        get
        {
            float widest = 0f;
            int lines = 0;
            string plain = ColorCode.Replace(_text, string.Empty);
            foreach (string line in plain.Split('\n'))
            {
                float lineWidth = 0f;
                foreach (char c in line)
                {
                    lineWidth += c < 0x1100 ? _fontSize * 0.5f : _fontSize;
                }
                if (_overflowMethod != Overflow.ResizeFreely && _width > 0 && lineWidth > _width)
                {
                    lines += Mathf.CeilToInt(lineWidth / _width);
                    lineWidth = _width;
                }
                else
                {
                    lines++;
                }
                widest = Mathf.Max(widest, lineWidth);
            }
            return new Vector2(widest, lines * _fontSize);
        }
    }

    private void FitToText()
    {
        if (_overflowMethod == Overflow.ResizeFreely)
        {
            Vector2 size = printedSize;
            _width = Mathf.CeilToInt(size.x);
            _height = Mathf.CeilToInt(size.y);
        }
        else if (_overflowMethod == Overflow.ResizeHeight)
        {
            _height = Mathf.CeilToInt(printedSize.y);
        }
    }
}

/// <summary>A 0..1 bar; onChange runs each time the value changes.</summary>
public class UIProgressBar : MonoBehaviour
{
    private float _value = 1f;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    public float value
    {
        get { return _value; }
        set
        {
            float clamped = Mathf.Clamp01(value);
            if (_value == clamped)
            {
                return;
            }
            _value = clamped;
            EventDelegate.Execute(onChange);
        }
    }
}

/// <summary>A progress bar the user can drag.</summary>
public class UISlider : UIProgressBar
{
}

/// <summary>A text field: onChange runs when value changes, onSubmit when the text is submitted.</summary>
public class UIInput : MonoBehaviour
{
    private string _value = string.Empty;

    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    public string value
    {
        get { return _value; }
        set
        {
            string text = value ?? string.Empty;
            if (_value == text)
            {
                return;
            }
            _value = text;
            EventDelegate.Execute(onChange);
        }
    }

    /// <summary>What the return key does: runs onSubmit.</summary>
    public void Submit()
    {
        EventDelegate.Execute(onSubmit);
    }
}

/// <summary>Flip-book animation over the sprites whose names start with namePrefix.</summary>
public class UISpriteAnimation : MonoBehaviour
{
    private string _namePrefix = string.Empty;
    private bool _isPlaying = true;

    public string namePrefix
    {
        get { return _namePrefix; }
        set { _namePrefix = value; }
    }

    public bool isPlaying => _isPlaying;

    public void Play()
    {
        _isPlaying = true;
    }

    public void Pause()
    {
        _isPlaying = false;
    }

    public void ResetToBeginning()
    {
        _isPlaying = true;
    }
}
