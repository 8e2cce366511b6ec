// This client's own player (ServerObject.Me, XOC_GameObject.Me).
public class MeObject : PlayerObject
{
}
