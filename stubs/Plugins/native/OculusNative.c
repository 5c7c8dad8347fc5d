/* Stand-in for the Oculus SDK's native libraries (OculusMediaSurface, OculusMediaSurface2 and
 * OVRPlugin) that the app calls through DllImport. There is no headset or GL context here: the
 * surface keeps its parameters as plain state, and the system-UX switch is remembered. The same
 * source is built once per library name, so each library has its own state, as on the device. */
#include <stdint.h>

static struct { int initialized; int width; int height; int eventBase; } surface;
static int textureId;
static int inhibitSystemUX;

void OVR_Media_Surface_Init(void) { surface.initialized = 1; }
void OVR_Media_Surface_SetTextureId(void *surfaceTexId) { textureId = (int)(intptr_t)surfaceTexId; }
void OVR_Media_Surface_SetTextureParms(int width, int height) { surface.width = width; surface.height = height; }
void *OVR_Media_Surface_GetObject(void) { return surface.initialized ? (void *)&surface : 0; }
void OVR_Media_Surface_SetEventBase(int eventBase) { surface.eventBase = eventBase; }
void *OVR_Media_Surface_GetNativeTexture(void) { return surface.initialized ? (void *)&textureId : 0; }
void OVR_ShutdownMediaSurface(void) { surface.initialized = 0; }
void ovrp_SetInhibitSystemUX(int value) { inhibitSystemUX = value; }
