/*
 * Steps a new Play one frame at a time and checks that State goes from 0 to 2.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void TheGameStartsAndTheIntroGoesOnToTheTitle()
    {
        using (var play = new Play())
        {
            Assert.Equal(0, play.State);
            // The 3000-frame cap ends the loop if State never reaches 2.
            for (int i = 0; i < 3000 && play.State != 2; i++)
                play.Frames(1);
            Assert.Equal(2, play.State);
        }
    }
}
