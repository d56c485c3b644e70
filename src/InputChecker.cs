/*
 * Classifies what the mouse pointer is over, and tests whether anything lies next to a block.
 * CheckInputMouseRay tries a 2D world raycast first and maps the hit collider's tag to an object
 * type. If that finds no match, it falls back to a 3D raycast from UICamera. CheckBlockHavePlayer
 * casts four short 2D rays around a transform.
 */
using UnityEngine;

public class InputChecker
{
    public static GlobalConfig.ObjectType CheckInputMouseRay()
    {

        // With no main camera, the method reports UI and does no raycasting.
        if (Camera.main == null)
        {
            return GlobalConfig.ObjectType.UI;
        }

        Ray ray;
        ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit2D hit2D = Physics2D.Raycast(ray.origin, ray.direction, 100f);
        if (hit2D.collider != null)
        {
            // Tags are compared with the enum member names, so a collider tagged "Gate" yields
            // Gate. A hit with any other tag returns nothing here and falls through to the UI
            // check.
            if (hit2D.collider.tag == GlobalConfig.ObjectType.Block.ToString())
            {
                return GlobalConfig.ObjectType.Block;
            }
            else if (hit2D.collider.tag == GlobalConfig.ObjectType.Item.ToString())
            {
                return GlobalConfig.ObjectType.Item;
            }
            else if (hit2D.collider.tag == GlobalConfig.ObjectType.Gate.ToString())
            {
                return GlobalConfig.ObjectType.Gate;
            }
            else if (hit2D.collider.tag == GlobalConfig.ObjectType.Wall.ToString())
            {
                return GlobalConfig.ObjectType.Wall;
            }
            else if (hit2D.collider.tag == GlobalConfig.ObjectType.Player.ToString())
            {
                return GlobalConfig.ObjectType.Player;
            }
        }

        // A matching world hit takes precedence. Only after that does a 3D raycast of up to 100
        // units decide between UI and Null.
        ray = UICamera.currentCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        bool uiHit = Physics.Raycast(ray, out hit, 100);
        if (uiHit)
        {
            return GlobalConfig.ObjectType.UI;
        }
        return GlobalConfig.ObjectType.Null;
    }


    public static bool CheckBlockHavePlayer(Transform transform)
    {

        // Rays of length 1 go along the transform's local up, down, left and right. Only colliders
        // in layer mask 512 count, and any single hit returns true.
        Ray rayUp = new Ray(transform.position, transform.up);
        Ray rayDown = new Ray(transform.position, -transform.up);
        Ray rayLeft = new Ray(transform.position, -transform.right);
        Ray rayRight = new Ray(transform.position, transform.right);


        RaycastHit2D hitUp = Physics2D.Raycast(rayUp.origin, rayUp.direction, 1f, 512);
        RaycastHit2D hitDown = Physics2D.Raycast(rayUp.origin, rayDown.direction, 1f, 512);
        RaycastHit2D hitLeft = Physics2D.Raycast(rayUp.origin, rayLeft.direction, 1f, 512);
        RaycastHit2D hitRight = Physics2D.Raycast(rayUp.origin, rayRight.direction, 1f, 512);
        if (hitUp.collider != null || hitDown.collider != null || hitRight.collider != null || hitLeft.collider != null)
        {
            return true;
        }

        return false;
    }



}
