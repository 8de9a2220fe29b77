// Stand-in for the in-app billing plugin: only the store platform setting; nothing is ever paid.
public enum IAPPlatform { Ario, Cafebazaar, Myket }

public class InAppStore
{
    private static InAppStore instance;
    public static InAppStore Instance => instance ??= new InAppStore();

    public IAPPlatform platform;
}
