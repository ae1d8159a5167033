/*
 * Game difficulty mode; Standart, at 0, is the default value.
 */
namespace TimeManagerEngine
{
    public enum  Mode
    {
        Standart,
        Easy
    }
}
