/*
 * Mutable segment from p1 to p2; moveBy shifts both ends by one offset, and cpy returns a separate
 * Line with the same ends.
 */
using UnityEngine;

public class Line {

    public Vector2 p1;
    public Vector2 p2;

    public Line(Vector2 p1, Vector2 p2)
    {
        this.p1 = p1;
        this.p2 = p2;
    }

    public void moveBy(Vector2 moveby)
    {
        p1 += moveby;
        p2 += moveby;
    }

    public Line cpy()
    {
        return new Line(new Vector2(p1.x, p1.y), new Vector2(p2.x, p2.y));
    }
}
