namespace Lannolio.Device
{
    public interface IDeviceInformations
    {
        string Identifier();
        string Name();
        int[] ScreenDimensions();
    }

    public interface IGetLocalPath
    {
        string GetLocalPath(string filename);
    }

    public interface IUpdateApp
    {
        string GetVersion();
        void Update();
    }
}
