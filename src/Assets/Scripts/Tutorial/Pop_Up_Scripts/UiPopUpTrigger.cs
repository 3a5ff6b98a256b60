/*
 * Requests a pop-up when a collider tagged Player enters this object's 2D trigger, passing its
 * serialized id, header and body to PopUpManager. Awake throws if the id is left at 0.
 */
using System;
using UnityEngine;

public class UiPopUpTrigger : MonoBehaviour
{
        [SerializeField] private string PopUpHeader;
        [SerializeField] private string PopUpBody;
        
        [SerializeField] private int _id;
        private void Awake()
        {
                if (_id == 0)
                {
                        throw new Exception("Do not set a popuptrigger to the default value! change the id from 0 to another id!");
                }
        }

        private void OnTriggerEnter2D(Collider2D col)
        {
                if (col.tag == "Player")
                {
                        PopUpManager.Instance.TryToPupUp(_id, PopUpHeader, PopUpBody);
                }
        }
}
