using UnityEngine;
/// <summary>
/// Fades a lock overlay out after a purchase: copies of the chain and its background are faded one
/// after the other, then destroyed.
/// </summary>
public class PurchaseButtonParachuteScript : MonoBehaviour {  
    //Prefab del candado
    [SerializeField]
    private GameObject LockChain;
    [SerializeField]
    private GameObject LockBackground;
    private GameObject auxA;
    private GameObject auxB;
    private bool purchased;
    //compra la skin
    public void StartAnimPurchase(string name)
    {
        // The copies are faded instead of the serialized originals, which are only hidden, so the
        // originals keep their full alpha.
        auxA = Instantiate(LockChain, LockChain.transform.position, Quaternion.identity) as GameObject;
        auxB = Instantiate(LockBackground, LockBackground.transform.position, Quaternion.identity) as GameObject;
        auxA.transform.parent = transform;
        auxB.transform.parent = transform;
        LockChain.SetActive(false);
        LockBackground.SetActive(false);
        // Update does nothing until this is set, and clears it again once both copies are gone.
        purchased = true;
    }

    void Update() {
        // Alpha drops by 0.1 per frame, so each sprite at alpha 1 takes about ten frames, the
        // chain first and then the background.
        if(purchased)
        {
            //Modifica la alpha del candado
            if (auxA.GetComponent<SpriteRenderer>().color.a > 0)
            {
                Color auxalpha = auxA.GetComponent<SpriteRenderer>().color;
                auxalpha.a -= 0.1f;
                auxA.GetComponent<SpriteRenderer>().color = auxalpha;
            }
            //modifica la alpha del fondo del candado
            else if (auxA.GetComponent<SpriteRenderer>().color.a <= 0 && auxB.GetComponent<SpriteRenderer>().color.a > 0)
            {
                Color auxalpha = auxB.GetComponent<SpriteRenderer>().color;
                auxalpha.a -= 0.1f;
                auxB.GetComponent<SpriteRenderer>().color = auxalpha;
            }
                //destruye el candado cuando no se ve nada, pone las alpha por seguridad a 0
            else if (auxA.GetComponent<SpriteRenderer>().color.a <= 0 && auxB.GetComponent<SpriteRenderer>().color.a <= 0)
            {
                // Alpha can end slightly below zero after the steps of 0.1, so it is clamped to 0
                // before destroying.
                Color auxalpha = auxB.GetComponent<SpriteRenderer>().color;
                auxalpha.a = 0;
                auxB.GetComponent<SpriteRenderer>().color = auxalpha;

                Color auxalpha2 = auxA.GetComponent<SpriteRenderer>().color;
                auxalpha2.a = 0;
                auxA.GetComponent<SpriteRenderer>().color = auxalpha2;
                Destroy(auxA);
                Destroy(auxB);

                purchased = false;
            }
        }

	}
}
