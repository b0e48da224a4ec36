// STAND-IN for EasyStorage (a third-party XNA library around the Xbox storage device).
// IAsyncSaveDevice here is a small working replacement: it stores each file as a real
// file under a folder of this machine (the user's application-data folder unless told otherwise).
namespace EasyStorage
{
    public interface IAsyncSaveDevice
    {
    }
}
