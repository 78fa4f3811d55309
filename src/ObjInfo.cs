/*
 * Plain record of one level object's position, scale, rotation, name, tag, type and id.
 */
using UnityEngine;

public class ObjInfo
{
    public float xPos;
    public float yPos;
    public float xScale;
    public float yScale;
    public float zRotation;
    public string name;
    public string tag;
    public string type;
    public int id;
}
