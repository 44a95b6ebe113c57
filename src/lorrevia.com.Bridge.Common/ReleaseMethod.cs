namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// Release method registered to DisposeBase
    /// </summary>
    public delegate void ReleaseMethod();
}
