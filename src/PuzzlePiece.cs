/*
 * Tracks a piece's z rotation in 45-degree steps, where rotationFactor 0 to 7 matches the angle.
 */
using UnityEngine;

public class PuzzlePiece : MonoBehaviour
{
    public int rotationFactor;

    public void Scramble()
    {
        rotationFactor = Random.Range(0,8);

        float zAngle = rotationFactor * 45;

        transform.localRotation = Quaternion.Euler(0, 0, zAngle);
    }

    public void Rotate()
    {
        // Wraps 8 back to 0, so eight rotations return the factor and the angle to their start.
        if(++rotationFactor == 8)
        {
            rotationFactor = 0;
        }

        transform.Rotate(new Vector3(0, 0, 45));
    }
}
