/* Stand-in for Windows' user32 input functions (SendInput, GetAsyncKeyState, the low-level
   keyboard and mouse hooks), which Linux does not have. Built into libuser32.so, which Mono loads
   for DllImport("user32.dll"). Injected input is not typed anywhere: each key is written to
   standard error and handed to the installed hooks, as Windows hands injected input to them. */
#include <stdint.h>
#include <stdio.h>

typedef intptr_t (*HOOKPROC)(int code, uintptr_t wParam, intptr_t lParam);

typedef struct { int32_t dx, dy; uint32_t mouseData, dwFlags, time; uintptr_t dwExtraInfo; } MOUSEINPUT;
typedef struct { uint16_t wVk, wScan; uint32_t dwFlags, time; uintptr_t dwExtraInfo; } KEYBDINPUT;
typedef struct { uint32_t type; union { MOUSEINPUT mi; KEYBDINPUT ki; }; } INPUT;
typedef struct { uint32_t vkCode, scanCode, flags, time; uintptr_t dwExtraInfo; } KBDLLHOOKSTRUCT;
typedef struct { int32_t x, y; uint32_t mouseData, flags, time; uintptr_t dwExtraInfo; } MSLLHOOKSTRUCT;

enum { WH_KEYBOARD_LL = 13, WH_MOUSE_LL = 14, MAX_HOOKS = 64 };

static struct { int id; HOOKPROC proc; } hooks[MAX_HOOKS];
static unsigned char keyDown[256];
static int32_t cursorX, cursorY;

static void callHooks(int id, uintptr_t message, void *data)
{
    for (int i = 0; i < MAX_HOOKS; i++)
        if (hooks[i].proc && hooks[i].id == id)
            hooks[i].proc(0, message, (intptr_t)data);
}

void *SetWindowsHookEx(int id, HOOKPROC proc, void *module, uint32_t threadId)
{
    for (int i = 0; i < MAX_HOOKS; i++)
        if (!hooks[i].proc) {
            hooks[i].id = id;
            hooks[i].proc = proc;
            return (void *)(intptr_t)(i + 1);
        }
    return 0;
}

int UnhookWindowsHookEx(void *hook)
{
    intptr_t i = (intptr_t)hook - 1;
    if (i < 0 || i >= MAX_HOOKS || !hooks[i].proc)
        return 0;
    hooks[i].proc = 0;
    return 1;
}

intptr_t CallNextHookEx(void *hook, int code, uintptr_t wParam, intptr_t lParam) { return 0; }

intptr_t GetMessageExtraInfo(void) { return 0; }

int16_t GetAsyncKeyState(int vk) { return vk >= 0 && vk < 256 && keyDown[vk] ? (int16_t)0x8000 : 0; }

static void sendKey(const KEYBDINPUT *ki)
{
    int up = (ki->dwFlags & 2) != 0; /* KEYEVENTF_KEYUP */
    KBDLLHOOKSTRUCT data = { ki->wVk, ki->wScan, 0x10 | (up ? 0x80 : 0), ki->time, ki->dwExtraInfo };
    keyDown[ki->wVk & 0xff] = !up;
    fprintf(stderr, "SendInput: key %u %s\n", ki->wVk, up ? "up" : "down");
    callHooks(WH_KEYBOARD_LL, up ? 0x101 : 0x100, &data); /* WM_KEYUP, WM_KEYDOWN */
}

static void sendMouse(const MOUSEINPUT *mi)
{
    /* Mouse event flags and the message each one becomes, in the order Windows reports them. */
    static const uint32_t flags[] = { 0x1, 0x2, 0x4, 0x8, 0x10, 0x800 };
    static const uint32_t messages[] = { 0x200, 0x201, 0x202, 0x204, 0x205, 0x20a };
    if (mi->dwFlags & 0x1) {
        cursorX += mi->dx;
        cursorY += mi->dy;
    }
    for (int i = 0; i < 6; i++)
        if (mi->dwFlags & flags[i]) {
            MSLLHOOKSTRUCT data = { cursorX, cursorY, flags[i] == 0x800 ? mi->mouseData << 16 : 0, 1, mi->time, mi->dwExtraInfo };
            callHooks(WH_MOUSE_LL, messages[i], &data);
        }
}

uint32_t SendInput(uint32_t count, const INPUT *inputs, int size)
{
    if (size != (int)sizeof(INPUT))
        return 0;
    for (uint32_t i = 0; i < count; i++) {
        if (inputs[i].type == 1)
            sendKey(&inputs[i].ki);
        else if (inputs[i].type == 0)
            sendMouse(&inputs[i].mi);
    }
    return count;
}
