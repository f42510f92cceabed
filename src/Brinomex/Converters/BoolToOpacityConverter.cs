using Microsoft.UI.Xaml.Data;

namespace Brinomex;

/// <summary>True shows the element (opacity 1), false hides it (opacity 0).</summary>
public class BoolToOpacityConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, string language) => value is true ? 1.0 : 0.0;

    public object ConvertBack(object value, Type targetType, object parameter, string language) => value is double opacity && opacity > 0;
}

/// <summary>The reverse of BoolToOpacityConverter: true hides, false shows.</summary>
public class InverseBoolToOpacityConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, string language) => value is true ? 0.0 : 1.0;

    public object ConvertBack(object value, Type targetType, object parameter, string language) => value is double opacity && opacity == 0;
}
