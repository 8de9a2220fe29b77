// Stand-in for the TapsellPlus ad SDK: the marker interface of the data that carries a show call's callbacks.
namespace Tapsell.Base
{
    public interface ICallbackData
    {
    }
}
