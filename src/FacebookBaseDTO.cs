/// <summary>
/// The bases of the Facebook data classes.
/// </summary>
public class FacebookBaseDTO
{
}

public class FacebookResultsPaging : FacebookBaseDTO
{
}

public class FacebookFriend : FacebookBaseDTO
{
}
