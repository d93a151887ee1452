/*
 * A pooled pickup grants its reward when a collider tagged vachamp touches it, with the reward
 * chosen by id. Ids 1, 100 and 1000 call PlayerControl's anDan, anDan3 and anDan2, and 12 calls
 * anBom, all with the anItemDan sound. Ids 0 and 2 to 11 add points, show the amount as floating
 * text, and play anItem. Every touch by vachamp then returns the pickup to the ItemV pool after
 * 0.1 s.
 */
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemControll : MonoBehaviour
{
    public int id;
    /// <summary>
    /// Holds only the most recent floating text, and each TruyenText call overwrites it.
    /// </summary>
    Transform textSh;

    private void OnTriggerEnter2D(Collider2D other)
    {
        // An id not matched below gives no reward, but the pickup is still despawned.
        if (other.gameObject.tag == "vachamp")
        {
            if (id == 1)
            {
                PlayerControl.Instance.anDan();
                SoundManagerController.Instance.PlaySound(SoundTypes.anItemDan);
            }
            else if (id == 100)
            {
                PlayerControl.Instance.anDan3();
                SoundManagerController.Instance.PlaySound(SoundTypes.anItemDan);
            }
            else if (id == 1000)
            {
                PlayerControl.Instance.anDan2();
                SoundManagerController.Instance.PlaySound(SoundTypes.anItemDan);
            }
            else if (id == 0)
            {
                // Ids 0 and 2 to 6 give 100 to 350 in steps of 50, ids 7 to 10 give 100 to 250,
                // and id 11 gives 100; for example, id 4 gives 250 and shows "250".
                PlayerControl.Instance.anDiem(100);
                TruyenText("100");
                SoundManagerController.Instance.PlaySound(SoundTypes.anItem);
            }
            else if (id == 2)
            {
                PlayerControl.Instance.anDiem(150);
                TruyenText("150");
                SoundManagerController.Instance.PlaySound(SoundTypes.anItem);

            }
            else if (id == 3)
            {
                PlayerControl.Instance.anDiem(200);
                TruyenText("200");
                SoundManagerController.Instance.PlaySound(SoundTypes.anItem);

            }
            else if (id == 4)
            {
                PlayerControl.Instance.anDiem(250);
                TruyenText("250");
                SoundManagerController.Instance.PlaySound(SoundTypes.anItem);

            }
            else if (id == 5)
            {
                PlayerControl.Instance.anDiem(300);
                TruyenText("300");
                SoundManagerController.Instance.PlaySound(SoundTypes.anItem);

            }
            else if (id == 6)
            {
                PlayerControl.Instance.anDiem(350);
                TruyenText("350");
                SoundManagerController.Instance.PlaySound(SoundTypes.anItem);

            }
            else if (id == 7)
            {
                PlayerControl.Instance.anDiem(100);
                TruyenText("100");
                SoundManagerController.Instance.PlaySound(SoundTypes.anItem);

            }
            else if (id == 8)
            {
                PlayerControl.Instance.anDiem(150);
                TruyenText("150");
                SoundManagerController.Instance.PlaySound(SoundTypes.anItem);

            }
            else if (id == 9)
            {
                PlayerControl.Instance.anDiem(200);
                TruyenText("200");
                SoundManagerController.Instance.PlaySound(SoundTypes.anItem);

            }
            else if (id == 10)
            {
                PlayerControl.Instance.anDiem(250);
                TruyenText("250");
                SoundManagerController.Instance.PlaySound(SoundTypes.anItem);

            }
            else if (id == 11)
            {
                PlayerControl.Instance.anDiem(100);
                SoundManagerController.Instance.PlaySound(SoundTypes.anItem);

                TruyenText("100");
            }
            else if (id == 12)
            {
                PlayerControl.Instance.anBom();
                SoundManagerController.Instance.PlaySound(SoundTypes.anItemDan);

            }
            // The pickup stays in the scene for 0.1 s before it is despawned.
            StartCoroutine(DestroyItem());
        }
    }
    IEnumerator DestroyItem()
    {
        yield return new WaitForSeconds(0.1f);
        // Despawning returns the object to the ItemV pool, so the pickup must come from that pool.
        PoolManager.Pools["ItemV"].Despawn(gameObject.transform);
    }
    void TruyenText(string a)
    {
        // The label comes from the Explosion pool, built from PlayerControl's txtShow prefab and
        // placed one unit above the pickup.
        textSh = PoolManager.Pools["Explosion"].Spawn(
              PlayerControl.Instance.txtShow,
                 new Vector3(transform.position.x, transform.position.y + 1, transform.position.z), Quaternion.identity
          );
        // The prefab's first child must carry the Text component that shows the amount.
        textSh.transform.GetChild(0).GetComponent<Text>().text = a;
        // It is moved under the canvas so the UI draws it. SetParent keeps world scale by default,
        // so the local scale is reset to one after the move.
        textSh.transform.SetParent(PlayerControl.Instance.Canvas);
        textSh.transform.localScale = Vector3.one;
    }
}
