// Some callers name CSingleton and the other network helpers without importing this namespace
// (a few import "Network.Utility" instead); one project-wide import serves them all.
global using JallaRa.Network.Utility;
