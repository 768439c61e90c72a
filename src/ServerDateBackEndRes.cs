/*
 * A callback that delivers a DateTime received from the backend server.
 */
using System;

public delegate void ServerDateBackEndRes(DateTime date);
