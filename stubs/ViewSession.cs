// Stand-in for the maker's WPF view library: WPF is not rebuilt here, so there is nothing to set up.
namespace Awesome.Iiko.ViewSession {
    public static class ViewSession {
        public static void Initialize() { }
    }
}
