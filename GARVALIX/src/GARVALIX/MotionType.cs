/*
 * Lists the three motion kinds: Stand, Walk and Run.
 */
namespace GARVALIX
{
    public enum MotionType { Stand, Walk, Run }
}
