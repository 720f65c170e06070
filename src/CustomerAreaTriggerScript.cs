/*
 * Tracks whether an NPC customer is standing in the checkout area and exposes that customer's item
 * list. Trigger entry by an Actors-layer object tagged NPC records its NPCScript and logs its
 * items. Exit by an NPC clears both the flag and the reference, while other actors such as the
 * player only produce a log line. The scanning area polls IsCustomerWaiting and reads the items
 * through this script.
 */
using UnityEngine;

public class CustomerAreaTriggerScript : MonoBehaviour
{
    private bool HasCustomerPresent;
    public NPCScript ScriptOfCurrentlyWaitingCustomer;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        
    }

    public void OnCollisionExit2D(Collision2D collision)
    {
    
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Actors"))
        {
            NPCScript TempScript = collision.gameObject.GetComponent<NPCScript>();
            if (collision.gameObject.CompareTag("NPC"))
            {
                HasCustomerPresent = true;
                ScriptOfCurrentlyWaitingCustomer = TempScript;
                foreach(string i in ScriptOfCurrentlyWaitingCustomer.GetItems())
                {
                    Debug.Log(i);
                }
            }
            else
            {
                Debug.Log("Collision with player character (Entry)");
            }
        }
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Actors"))
        {
            if (collision.gameObject.CompareTag("NPC"))
            {
                HasCustomerPresent = false;
                ScriptOfCurrentlyWaitingCustomer = null;
            }
            else
            {
                Debug.Log("Player character exited");
            }
        }
    }

    public bool IsCustomerWaiting()
    {
        return HasCustomerPresent;
    }

    /// <summary>
    /// Dereferences the stored customer, so call it only while IsCustomerWaiting is true; otherwise
    /// the reference is null.
    /// </summary>
    public string[] GetCurrentCustomerItems()
    {
        return ScriptOfCurrentlyWaitingCustomer.GetItems();
    }
}
