// Stands in for the Facebook SDK for Unity: the callback of FB.Init.
public delegate void InitDelegate();
