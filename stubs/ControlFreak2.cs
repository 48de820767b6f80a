// A plain stand-in for Control Freak 2, a touch-input asset that can't be had here: the scripts import
// its namespace and call nothing of it, so the namespace alone is here.
namespace ControlFreak2 {
}
