using System;

public class MPSoundManager
{
    public static MPSoundManager getInstance()
    {
        throw new NotImplementedException();
    }

    public void PlaySound(string name)
    {
        throw new NotImplementedException();
    }

    public void PlaySound(string name, int loop, float delay)
    {
        throw new NotImplementedException();
    }
}
