// Stands in for the Facebook SDK for Unity: the callback that FB's calls answer through.
public delegate void FacebookDelegate(FBResult result);
