/*
 * Names for the four custom camera slots, in index order.
 */
namespace PolicePatrol.CoreCameras
{
    public enum localCustomCamEnum
    {
        Pist,
        ReadyMenu,
        Start,
        Finish
    }
}
