/*
 * Drives one new game through the real scene flow (menu, loader, stairway scene, code panel, then
 * game over) and checks scene names, the surviving GameManager and the delay between the correct
 * code and GameOver.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartFlowTests : HostTest
{
    [Fact]
    public void NewGameRunsThroughLoaderAndStairwayCodeToGameOver()
    {
        StartFlow.RegisterScenes();
        SceneManager.LoadScene("Menu");
        Engine.Frame();
        // The manager is captured after one frame so the test can later check that the same
        // instance survives the loader and stairway scenes.
        GameManager manager = GameManager.Instance;

        StartFlow.NewGame();
        Assert.Equal("SceneLoader", SceneManager.GetActiveScene().name);
        StartFlow.RunUntilScene("TreppenhausScene");
        Assert.Equal("TreppenhausScene", SceneManager.GetActiveScene().name);
        Assert.True(manager && GameManager.Instance == manager);
        StartFlow.Run(1.5f);
        Assert.Equal(GameManager.GameState.BackAlley, manager.CurrentState);

        Assert.Null(GameObject.Find("CodePanel"));
        StartFlow.TapScreenCenter();
        Assert.NotNull(GameObject.Find("CodePanel"));
        Assert.True(TutorialController.Instance.codePanelOpen);

        // A wrong code shows the error marker and clears the entered digits back to an empty
        // string.
        StartFlow.EnterCode("1111");
        Assert.True(GameObject.Find("WrongCode").activeSelf);
        Assert.Equal("", GameObject.Find("CurrentCode").GetComponent<Text>().text);

        StartFlow.EnterCode(StartFlow.RightCode);
        float correct = Time.time;
        Assert.Equal("****", GameObject.Find("CurrentCode").GetComponent<Text>().text);
        StartFlow.RunUntilScene("GameOver");
        Assert.Equal("GameOver", SceneManager.GetActiveScene().name);
        // The 1.9 to 2.1 second window allows a little frame slack around a two second delay from
        // the correct code to GameOver.
        Assert.InRange(Time.time - correct, 1.9f, 2.1f);
    }
}
