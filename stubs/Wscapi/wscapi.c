/* Stand-in for Windows Security Center's Wscapi library, on a machine that has no Security
 * Center: every provider answers S_OK with WSC_SECURITY_PROVIDER_HEALTH_NOTMONITORED. */
#define S_OK 0
#define WSC_SECURITY_PROVIDER_HEALTH_NOTMONITORED 1

int WscGetSecurityProviderHealth(int providers, int *health)
{
    (void)providers;
    *health = WSC_SECURITY_PROVIDER_HEALTH_NOTMONITORED;
    return S_OK;
}
