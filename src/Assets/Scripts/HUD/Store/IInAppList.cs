/// <summary>
/// Two marker interfaces with no members to implement.
/// </summary>
public interface IInAppList
{
}

public interface IInAppParams
{
}
