/*
 * A PropertyAttribute storing a lower bound, min, for a field.
 */
namespace Moments
{
    public sealed class MinAttribute : UnityEngine.PropertyAttribute
    {
        public readonly float min;

        public MinAttribute(float min)
        {
            this.min = min;
        }
    }
}
