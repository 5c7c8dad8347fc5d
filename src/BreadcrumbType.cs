/// <summary>
/// Names the two breadcrumb sources: a USB device or a media server.
/// </summary>
public enum BreadcrumbType
{
    Usb,
    MediaServer
}
