/*
 * Holds a static instance slot, a source string and a queue of singlequery. Start and Connect have
 * empty bodies.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net.Security;
using System.Security.Cryptography;

public class mysqlconnector : MonoBehaviour {
    private String source;
    public static mysqlconnector instance;
    private Queue<singlequery> queuedq;
	void Start () {
    }
    void Connect(String _source)
    {

    }
}
