namespace Brarovo.Common.Extensions
{
    public static class NullableExtensions
    {
        public static T GetValueOrFakeDefault<T>(this T? value) where T : struct => value ?? default;
    }
}
