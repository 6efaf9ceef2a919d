/*
 * Drives the stage scene through the base class's run with Example-style commands and checks item
 * positions in the stage status line: drops inside and outside the stage box, presses on nothing,
 * and a drag's grab offset.
 */
using UnityEngine;
using Xunit;

public class StageTests : SceneTest
{
    public StageTests() : base("stage")
    {
    }

    [Fact]
    public void DropOnTheStageStaysAndDropElsewhereGoesBack()
    {
        run("down -8 4");
        Assert.StartsWith("fish (-4, 3)", run("move -4 3"));
        run("move 0 1");
        Assert.StartsWith("fish (0, 1)", run("up 0 1"));

        // The press lands 0.2 off the bottle's centre at (-8, 0), still inside its 1 by 1 box.
        run("down -7.8 0.2");
        Assert.Contains("bottle (20, 20)", run("move 20 20"));
        Assert.Contains("bottle (-7.8, 0.2)", run("up 20 20"));
    }

    [Fact]
    public void PressOnNoMoveableObjectPicksUpNothing()
    {
        string before = run("move 0 0");
        foreach (string press in new[] { "20 20", "0 0" })
        {
            run("down " + press);
            run("move -8 4");
            Assert.Equal(before, run("up -8 4"));
        }
    }

    [Fact]
    public void DragAndDropObjectKeepsItsGrabOffset()
    {
        run("down 8.3 0.2");
        Assert.Contains("Drag and drop: down on barrel", log.ToString());
        // Grabbed 0.3 right of and 0.2 above the barrel at (8, 0), so moving to (10, 3) leaves it
        // at (9.7, 2.8).
        Assert.EndsWith("barrel (9.7, 2.8)", run("move 10 3"));
    }

    [Fact]
    public void DragObjectPositionsFollowAwakeAndSetStartPosition()
    {
        DragObject fish = GameObject.Find("fish").GetComponent<DragObject>();
        Assert.Equal(-8f, fish.lastPosition.x);
        Assert.Equal(-8f, fish.currentPosition.x);
        run("down -8 4");
        run("move 1 2");
        run("up 1 2");
        fish.setStartPosition();
        foreach (Vector3 position in new[] { fish.startPosition, fish.lastPosition, fish.currentPosition })
        {
            Assert.Equal(1f, position.x);
            Assert.Equal(2f, position.y);
        }
    }
}
