/*
 * Plays an unlock fade on purchase. StartAnimPurchase clones the lock chain and its background
 * under this object, hides the originals and sets a flag. Update then fades the chain copy, then
 * the background copy, by 0.1 alpha per frame, and destroys both once neither is visible.
 */
using UnityEngine;
public class PurchaseButtonParachuteScript : MonoBehaviour {  
    //Prefab del candado
    [SerializeField]
    private GameObject LockChain;
    [SerializeField]
    private GameObject LockBackground;
    private GameObject chainCopy;
    private GameObject backgroundCopy;
    private bool purchased;
    //compra la skin
    public void StartAnimPurchase(string name)
    {
        // Copies are placed at the templates' world positions, so the fade starts exactly where
        // the lock was shown.
        chainCopy = Instantiate(LockChain, LockChain.transform.position, Quaternion.identity) as GameObject;
        backgroundCopy = Instantiate(LockBackground, LockBackground.transform.position, Quaternion.identity) as GameObject;
        // Parenting the copies to this object makes them move with the button and be destroyed
        // along with it.
        chainCopy.transform.parent = transform;
        backgroundCopy.transform.parent = transform;
        LockChain.SetActive(false);
        LockBackground.SetActive(false);
        purchased = true;
    }

    void Update() {
        if(purchased)
        {
            //Modifica la alpha del candado
            if (chainCopy.GetComponent<SpriteRenderer>().color.a > 0)
            {
                Color auxalpha = chainCopy.GetComponent<SpriteRenderer>().color;
                auxalpha.a -= 0.1f;
                chainCopy.GetComponent<SpriteRenderer>().color = auxalpha;
            }
            //modifica la alpha del fondo del candado
            else if (chainCopy.GetComponent<SpriteRenderer>().color.a <= 0 && backgroundCopy.GetComponent<SpriteRenderer>().color.a > 0)
            {
                Color auxalpha = backgroundCopy.GetComponent<SpriteRenderer>().color;
                auxalpha.a -= 0.1f;
                backgroundCopy.GetComponent<SpriteRenderer>().color = auxalpha;
            }
                //destruye el candado cuando no se ve nada, pone las alpha por seguridad a 0
            else if (chainCopy.GetComponent<SpriteRenderer>().color.a <= 0 && backgroundCopy.GetComponent<SpriteRenderer>().color.a <= 0)
            {
                Color auxalpha = backgroundCopy.GetComponent<SpriteRenderer>().color;
                auxalpha.a = 0;
                backgroundCopy.GetComponent<SpriteRenderer>().color = auxalpha;

                Color chainColor = chainCopy.GetComponent<SpriteRenderer>().color;
                chainColor.a = 0;
                chainCopy.GetComponent<SpriteRenderer>().color = chainColor;
                Destroy(chainCopy);
                Destroy(backgroundCopy);

                purchased = false;
            }
        }

	}
}
