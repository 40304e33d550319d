/// <summary>
/// Stopgap so the Tài Xỉu buttons run on this branch: issue 7 delivers the real sound manager.
/// </summary>
public class MPSoundManager
{
    static readonly MPSoundManager instance = new MPSoundManager();

    public static MPSoundManager getInstance()
    {
        return instance;
    }

    public void PlaySound(string name)
    {
    }

    public void PlaySound(string name, int loop, float delay)
    {
    }
}
