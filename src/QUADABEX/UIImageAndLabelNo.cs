/*
 * Three slots numbered 1 to 3; the default 0 has no member name.
 */
namespace QUADABEX {
    public enum UIImageAndLabelNo {
        IconImage = 1,
        ValueLabel = 2,
        AddObject = 3
    }
}
