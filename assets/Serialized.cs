using System.Reflection;

/// <summary>
/// Sets a private serialized field, as a Unity asset file would.
/// </summary>
public static class Serialized
{
    public static void Set(object target, string field, object value)
    {
        System.Type type = target.GetType();
        FieldInfo info = null;
        while (info == null && type != null)
        {
            info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            type = type.BaseType;
        }
        info.SetValue(target, value);
    }
}
