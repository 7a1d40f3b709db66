namespace GalsaNor.Plugin
{
    // A short message on the screen; each platform registers its own with DependencyService.
    public interface Toast
    {
        void Show(string message);
    }
}
