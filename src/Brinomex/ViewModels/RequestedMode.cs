namespace Brinomex.ViewModels
{
    /// <summary>
    /// The recording modes the Quick Record view offers.
    /// </summary>
    public enum RequestedMode
    {
        FullScreen = 0,
        Window = 1,
        CustomSize = 2,
        CameraOnly = 3,
    }
}
