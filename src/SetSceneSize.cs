/// <summary>The scale from the design size to the screen; the screen here is the design size.</summary>
public class SetSceneSize
{
    public static float scale = 1;
}
