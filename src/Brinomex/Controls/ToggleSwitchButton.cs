using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;

namespace Microsoft.UI.Xaml.Controls.Primitives;

/// <summary>
///     The switch part of the ToggleSwitch template: a ToggleButton that shows its ToggleSwitch's
///     IsOn and toggles it when clicked.
/// </summary>
public partial class ToggleSwitchButton : ToggleButton
{
    private ToggleSwitch? _owner;
    private long _isOnToken;

    public ToggleSwitchButton()
    {
        Loaded += (_, _) => Attach();
        Unloaded += (_, _) => Detach();
    }

    private void Attach()
    {
        Detach();
        DependencyObject? parent = this;
        while (parent is not null and not ToggleSwitch)
        {
            parent = VisualTreeHelper.GetParent(parent);
        }
        _owner = parent as ToggleSwitch;
        if (_owner is not null)
        {
            _isOnToken = _owner.RegisterPropertyChangedCallback(ToggleSwitch.IsOnProperty, (_, _) => Follow());
            Follow();
        }
    }

    /// <summary>The template's CheckStates name the unchecked state Unchecked, which ToggleButton never enters itself.</summary>
    private void Follow()
    {
        IsChecked = _owner!.IsOn;
        VisualStateManager.GoToState(this, _owner.IsOn ? "Checked" : "Unchecked", true);
    }

    private void Detach()
    {
        _owner?.UnregisterPropertyChangedCallback(ToggleSwitch.IsOnProperty, _isOnToken);
        _owner = null;
    }

    protected override void OnToggle()
    {
        if (_owner is null)
        {
            base.OnToggle();
            return;
        }
        _owner.IsOn = !_owner.IsOn;
    }
}
