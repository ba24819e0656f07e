/*
 * Builds field tiles and wall colliders from small CSV grids through Editor and checks the
 * children made. Create runs twice in each test, and the child counts show that the second run
 * replaces the first run's children rather than adding to them.
 */
using UnityEngine;
using Xunit;

public class EditorTests
{
    [Fact]
    public void TilesAreBuiltFromTheCsvWithTheRowsFlipped()
    {
        // Six cells, one of them -1, give five tiles; the first CSV row becomes y 1, so rows are
        // flipped.
        CreateFieldTiles field = Editor.Tiles("0,1,2\n3,-1,4", false);
        field.Create();
        field.Create();
        Assert.Equal(5, field.transform.childCount);
        Transform first = field.transform.GetChild(0), last = field.transform.GetChild(4);
        Assert.Equal("(0, 1)", first.name);
        Assert.Equal(7, first.gameObject.GetComponent<tk2dSprite>().spriteId);
        Assert.Equal("(2, 0)", last.name);
        // The cell in column 2, row 0 sits two tile widths out, 2 x 0.3985.
        Assert.Equal(new Vector3(2 * 0.3985f, 0, 0).ToString(), last.localPosition.ToString());
        Assert.Equal(14, last.gameObject.GetComponent<tk2dSprite>().spriteId);

        CreateFieldTiles animated = Editor.Tiles("0,1,2\n3,-1,4", true);
        animated.Create();
        Assert.Equal(14, animated.transform.GetChild(4).gameObject.GetComponent<tk2dAnimatedSprite>().clipId);
        Assert.Null(animated.transform.GetChild(0).gameObject.GetComponent<tk2dAnimatedSprite>());
    }

    [Fact]
    public void WallsGiveOneColliderAnEdgeAndTwoForEvenCodes()
    {
        CreateFieldWalls walls = Editor.Walls("2,0,9\n1,6,12");
        walls.Create();
        walls.Create();
        // Cells holding 0 give no child, 2 and 6 give two each, and 1, 9 and 12 give one each:
        // seven in all, named by cell and side.
        string[] names = { "@(0,1)_d", "@(0,1)_l", "@(2,1)_d-l", "@(0,0)_d", "@(1,0)_u", "@(1,0)_r", "@(2,0)_r-d" };
        Assert.Equal(names.Length, walls.transform.childCount);
        for (int i = 0; i < names.Length; i++)
            Assert.Equal(names[i], walls.transform.GetChild(i).name);
        BoxCollider top = (BoxCollider)walls.transform.GetChild(0).gameObject.collider;
        Assert.Equal(new Vector3(0.3985f, 0.3985f / 3, 1).ToString(), top.size.ToString());
        // The strip is a third of a tile high and centred a sixth below the tile's top, so it hugs
        // the upper edge: 0.3985 - 0.0664 = 0.3321.
        Assert.Equal(0.3985f - 0.3985f / 6, top.center.y, 5);
        BoxCollider corner = (BoxCollider)walls.transform.GetChild(6).gameObject.collider;
        Assert.Equal(new Vector3(0.3985f / 6, 0.3985f - 0.3985f / 6, -0.5f).ToString(), corner.center.ToString());
        Assert.Equal(new Vector3(0.3985f, 0, 0).ToString(), walls.transform.GetChild(4).localPosition.ToString());
    }
}
