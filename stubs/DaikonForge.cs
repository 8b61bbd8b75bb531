// Stand-in for Daikon Forge GUI: the controls that the game's scripts use, with the host raising a
// user's click and a drag of a progress bar. Plain: nothing is drawn.
using UnityEngine;

public delegate void MouseEventHandler(dfControl control, dfMouseEventArgs mouseEvent);
public delegate void PropertyChangedEventHandler<T>(dfControl control, T value);

public class dfMouseEventArgs
{
}

public class dfControl : MonoBehaviour
{
    public bool IsVisible = true;
    public event MouseEventHandler Click;
    /// <summary>The host's click of the user.</summary>
    public void PerformClick() => Click?.Invoke(this, new dfMouseEventArgs());
}

public class dfPanel : dfControl
{
}

public class dfButton : dfControl
{
}

public class dfTextureSprite : dfControl
{
}

public class dfProgressBar : dfControl
{
    float value;
    public event PropertyChangedEventHandler<float> ValueChanged;
    public float Value
    {
        get => value;
        set
        {
            if (this.value == value) return;
            this.value = value;
            ValueChanged?.Invoke(this, value);
        }
    }
}

public class dfCoverflow : MonoBehaviour
{
    public int selectedIndex;
}
