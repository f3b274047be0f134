// Stand-in for the Yandex AppMetrica plugin's config type (global namespace); src only names the type.
public struct YandexAppMetricaConfig
{
}
