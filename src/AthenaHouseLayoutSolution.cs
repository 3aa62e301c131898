/*
 * The point and wall lists that the layout helpers search and edit.
 */
using System.Collections.Generic;

public class AthenaHouseLayoutSolution
{
    public List<AthenaPoint> Points;
    public List<AthenaWall> Walls;
}
